using UnityEngine;

/// <summary>
/// Moves straight toward Player each frame by setting transform.position, so walls and the
/// rigidbody's physics do not steer it; growls at random intervals.
/// </summary>
public class Aliens : MonoBehaviour
{
    public Transform Player; //Moving towards the player 
    public float Speed;
    private AudioSource audioSource;
    public int minDist = 1; //Minimum distance of the Player object from the enemy
    float sfxWait;
    float sfxMinWait = 8;
    float sfxMaxWait = 15;
    float sfxClock;

    Rigidbody2D rigidBody;

    private void Start()
    {
        rigidBody = GetComponent<Rigidbody2D>();
        audioSource = GetComponent<AudioSource>();
        audioSource.volume = 0.6f;

        // First growl lands between 8 and 15 seconds after start; every later wait is re-rolled in
        // the same range.
        sfxWait = Random.Range(sfxMinWait, sfxMaxWait);
    }
    private void Update()
    {
        // Once within minDist the alien stops closing in, so it hovers instead of jittering on top
        // of the player.
        if (Vector3.Distance(transform.position, Player.position) >= minDist) //If the player is positioned farther than the minimum distance, the aliens should move towards the player
        {
            //The alien moves towards the player, at the specified speed
            transform.position += (Player.position - transform.position).normalized * Speed * Time.deltaTime;
        }

        // Sprite faces right when the player is to the right; at exactly equal x the last facing
        // is kept.
        float distance = Player.position.x - transform.position.x;
        if (distance > 0) {
            GetComponent<SpriteRenderer>().flipX = true;
        } else if (distance < 0) {
            GetComponent<SpriteRenderer>().flipX = false;
        }

        sfxClock += Time.deltaTime;

        if (sfxClock >= sfxWait) {
            audioSource.Play();
            sfxClock = 0;
            sfxWait = Random.Range(sfxMinWait, sfxMaxWait);
        }
    }

}
