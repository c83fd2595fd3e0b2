using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Player controller: sets horizontal velocity from input, jumps once per landing, sends the
/// astronaut back to the last collected part on enemy, kill zone or fall, and counts parts out of
/// 7.
/// </summary>
public class Astro : MonoBehaviour
{
    [Header("Settings")]
    public float speed;
    public float gravity;
    public float jumpForce;
    public int partsCounter;
    public float hurtSoundVolume;
    public float jumpSoundVolume;
    public float collectSoundVolume;
    public string endSceneName;

    [Header("Links")]
    public GameObject spawnPoint;
    public bool isJumping;
    public Text txtCounter;
    public InstructionUI instructionUI;
    public AudioClip hurtSound;
    public AudioClip jumpSound;
    public AudioClip collectSound;
    public AudioSource walkSource;
    public AudioSource sfxSource;

    Rigidbody2D rigidBody;
    Animator animator;
    Vector3 currentSpawn;
    float height;

    // Start is called before the first frame update
    void Start()
    {
        //At the start, get the rigidbody and accessorize the text with 0
        rigidBody = GetComponent<Rigidbody2D>();
        txtCounter.text = "Parts Recovered: 0/7";
        animator = GetComponent<Animator>();
        // Respawn starts at spawnPoint and is replaced by each collected part's position.
        currentSpawn = spawnPoint.transform.position;
    }
    void OnCollisionEnter2D(Collision2D collision)
    {
        // Any collision with Ground clears isJumping, including side hits against a ground-tagged
        // wall, which re-enables jumping.
        if (collision.collider.CompareTag("Ground")) //If the main astronaut lands on the ground, then the following boolean is 'true'
            isJumping = false; //So the astronaut can still jump after standing on the ground
        if (collision.collider.CompareTag("Enemy")) //If the astronaut collides with the enemy,
        {
            rigidBody.velocity = Vector3.zero; //Make sure the velocity becomes 0 so the astronaut don't a move
            rigidBody.MovePosition(currentSpawn);
            sfxSource.PlayOneShot(hurtSound, hurtSoundVolume);
        }
        if (collision.collider.CompareTag("KillZone"))
        {
            rigidBody.velocity = Vector3.zero;
            rigidBody.MovePosition(currentSpawn);
            sfxSource.PlayOneShot(hurtSound, hurtSoundVolume);
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Parts")) //If the astronaut touches an object with the tag "Parts"
        {
            // The spawn is saved before collector() destroys the part, so its position is still
            // readable.
            currentSpawn = collision.transform.position;
            collision.GetComponent<Parts>().collector(); //Use the object's "collector()" function
            // The counter and the hard-coded 7 in the text and the check below must match the
            // number of parts in the scene.
            partsCounter++; //Incement the counter of collected parts
            txtCounter.text = "Parts Recovered: " + partsCounter + "/7"; //Update the text on screen so it can accurately show the current collected parts
            sfxSource.PlayOneShot(collectSound, collectSoundVolume);
            instructionUI.ShowCheckpointText();
            if (partsCounter == 7) //Right after collecting the final piece of the ship, a return to the ship reminder appears
            {
                instructionUI.ShowReturnText(); //Tell the player to return to ship
            }
        }
    }
    // Update is called once per frame
    void Update()
    {
        //The velocity of the astronaut should stay the same in the y-axis but only the horizontal speed should change
        Vector3 velocity = rigidBody.velocity;
        float input = Input.GetAxisRaw("Horizontal");
        velocity.x = input * speed;
        // Walking sound runs only while moving on the ground; it is paused rather than stopped so
        // it resumes mid-clip.
        if(input != 0 && !isJumping) {
            walkSource.UnPause();
        } else {
            walkSource.Pause();
        }
        // Horizontal Flipping
        if (input < 0) {
            GetComponent<SpriteRenderer>().flipX = true;
        } else if (input > 0) {
            GetComponent<SpriteRenderer>().flipX = false;
        }
        // Jump adds to the current vertical velocity, so a jump started while falling is weaker.
        if (Input.GetButtonDown("Jump") && !isJumping) //If the player hits the space bar or jump button and the astronaut is not in the air
        {
            velocity.y += jumpForce; //Add the jump force to the vertical velocity of the astronaut
            isJumping = true; //Also enables the astronaut to be in the air so jumping twice is out of the question
            sfxSource.PlayOneShot(jumpSound, jumpSoundVolume);
        }

        height = transform.position.y;

        // Falling to y = -10 or below respawns the astronaut, as a backup for a missing kill zone.
        if (height <= -10)
        {
            velocity = Vector3.zero;
            rigidBody.MovePosition(currentSpawn);
            sfxSource.PlayOneShot(hurtSound, hurtSoundVolume);
        }
        // After a fall the velocity written here is zero, so the astronaut reaches the spawn still.
        rigidBody.velocity = velocity; //Set the velocity of the rigid body to velocity above

        transform.position = transform.position;


        // Speed includes vertical velocity, so falling also drives the walk animation.
        animator.SetFloat("Speed", rigidBody.velocity.magnitude);
        animator.SetBool("isJumping", isJumping);
    }
}
