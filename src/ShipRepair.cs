/*
 * Lets the player repair the ship once the astronaut holds 7 or more parts. Entering the trigger
 * shows the outline and a prompt, and each Submit press while inside advances repairStage and
 * swaps the outline sprite. One press after the last sprite loads the end scene. playerTouching,
 * set by the trigger callbacks, gates the input that Update polls each frame.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;

public class ShipRepair : MonoBehaviour
{
    [Header("Settings")]
    [SerializeField] private string notReadyText;
    [SerializeField] private string repairText;
    [SerializeField] private string escapeText;
    [Header("Links")]
    [SerializeField] private SpriteRenderer shipOutline;
    [SerializeField] private TextMeshProUGUI shipText;
    [SerializeField] private string endSceneName;
    /// <summary>
    /// Sprites are indexed by repairStage: with 3 sprites, press 1 shows sprite 1, press 2 shows
    /// sprite 2 with the escape text, and press 3 loads the end scene.
    /// </summary>
    [SerializeField] private Sprite[] repairStages;
    [SerializeField] private Astro player;

    bool playerTouching;
    bool debounce;
    int repairStage;

    private void Start()
    {
        shipOutline.gameObject.SetActive(false);
        shipText.gameObject.SetActive(false);
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player")) {
            shipOutline.gameObject.SetActive(true);
            shipText.gameObject.SetActive(true);
            playerTouching = true;
            // The text choice matches Update, so the escape text shows once repairStage reaches
            // the last sprite index.
            if(player.partsCounter < 7)
                shipText.text = notReadyText;
            else if(repairStage < repairStages.Length -1) {
                shipText.text = repairText;
            } else
                shipText.text = escapeText;
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("Player")) {
            shipOutline.gameObject.SetActive(false);
            shipText.gameObject.SetActive(false);
            playerTouching = false;
        }
    }

    private void Update()
    {
        float input = Input.GetAxisRaw("Submit");
        // Debounce means holding Submit advances only one stage; it resets once the axis reads 0.
        // While the game is paused (timeScale 0) a press advances nothing.
        if(input > 0 && !debounce && playerTouching && player.partsCounter >= 7 && Time.timeScale > 0) {
            debounce = true;
            repairStage++;
            if (repairStage < repairStages.Length - 1) {
                shipText.text = repairText;
            } else {
                shipText.text = escapeText;
            }
            // This index check keeps repairStage inside the array, and reaching its length means
            // the repair is complete.
            if (repairStage < repairStages.Length) {
                shipOutline.sprite = repairStages[repairStage];
            } else {
                SceneManager.LoadScene(endSceneName); //Load the end scene after repairing the parts
            }
        } else if(input == 0) {
            debounce = false;
        }
    }
}
