/*
 * Fades three on-screen text prompts in, holds them, and fades them out, each driven by its own
 * stage number and clock that Update advances every frame. Stage 1 fades in, stage 2 holds, stage
 * 3 fades out, and stage 0 is idle because no case matches it. The tutorial prompt starts at stage
 * 1 in Start. The return and checkpoint prompts stay idle until ShowReturnText or
 * ShowCheckpointText sets their stage to 1, which Astro does when it collects parts.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class InstructionUI : MonoBehaviour
{
    [Header("Settings")]
    [SerializeField] private float tutorialFadeInLength;
    [SerializeField] private float tutorialShowLength;
    [SerializeField] private float tutorialFadeOutLength;


    [SerializeField] private float returnFadeInlength;
    [SerializeField] private float returnShowLength;
    [SerializeField] private float returnFadeOutLength;

    [SerializeField] private float checkpointFadeInlength;
    [SerializeField] private float checkpointShowLength;
    [SerializeField] private float checkpointFadeOutLength;

    [Header("Links")]
    //tutorial text
    [SerializeField] private TextMeshProUGUI tutorialText;
    //return text
    [SerializeField] private TextMeshProUGUI returnText;
    [SerializeField] private TextMeshProUGUI checkpointText;
    /// <summary>
    /// Each clock counts seconds within its prompt's current stage and goes back to 0 on every
    /// stage change.
    /// </summary>
    float tutorialClock;
    int tutorialStage;
    float returnClock;
    int returnStage;
    float checkpointClock;
    int checkpointStage;

    private void Start()
    {
        // Only the tutorial starts running, and every text is made fully transparent so the other
        // prompts stay hidden until they are triggered.
        tutorialStage = 1;
        tutorialText.color = Color.clear;
        returnText.color = Color.clear;
        checkpointText.color = Color.clear;
    }

    private void Update()
    {
        switch (tutorialStage)
        {
            case 1:
                // Clamp caps the clock at exactly the fade length, which lets the equality test
                // below succeed instead of overshooting; a length of 0 passes the test on the
                // first frame.
                tutorialClock = Mathf.Clamp(tutorialClock + Time.deltaTime, 0, tutorialFadeInLength);
                // InverseLerp turns elapsed time into a 0 to 1 fraction used as alpha, so 1 s into
                // a 2 s fade-in gives alpha 0.5; the colour is set to white on every frame.
                tutorialText.color = new Color(1, 1, 1, Mathf.Lerp(0, 1, Mathf.InverseLerp(0, tutorialFadeInLength, tutorialClock)));
                if (tutorialClock == tutorialFadeInLength)
                {
                    tutorialStage = 2;
                    tutorialClock = 0;
                }
                break;
            case 2:
                // The hold stage leaves the colour untouched, so the text keeps the alpha of 1 it
                // reached at the end of the fade-in.
                tutorialClock = Mathf.Clamp(tutorialClock + Time.deltaTime, 0, tutorialShowLength);
                
                if (tutorialClock == tutorialShowLength)
                {
                    tutorialStage = 3;
                    tutorialClock = 0;
                }
                break;
            case 3:
                tutorialClock = Mathf.Clamp(tutorialClock + Time.deltaTime, 0, tutorialFadeOutLength);
                // Alpha runs the other way here, so 0.5 s into a 2 s fade-out gives 1 - 0.25 =
                // 0.75.
                tutorialText.color = new Color(1, 1, 1, Mathf.Lerp(1, 0, Mathf.InverseLerp(0, tutorialFadeOutLength, tutorialClock)));
                if (tutorialClock == tutorialFadeOutLength)
                {
                    // No method sets tutorialStage again, so the tutorial plays once per scene
                    // load and then stays transparent.
                    tutorialStage = 0;
                    tutorialClock = 0;
                }
                break;
        }

        // This is the same three-stage fade with its own lengths, used for the prompt that Astro
        // triggers after the seventh part.
        switch (returnStage)
        {
            case 1:
                returnClock = Mathf.Clamp(returnClock + Time.deltaTime, 0, returnFadeInlength);
                returnText.color = new Color(1, 1, 1, Mathf.Lerp(0, 1, Mathf.InverseLerp(0, returnFadeInlength, returnClock)));
                if (returnClock == returnFadeInlength)
                {
                    returnStage = 2;
                    returnClock = 0;
                }
                break;
            case 2:
                returnClock = Mathf.Clamp(returnClock + Time.deltaTime, 0, returnShowLength);

                if (returnClock == returnShowLength)
                {
                    returnStage = 3;
                    returnClock = 0;
                }
                break;
            case 3:
                returnClock = Mathf.Clamp(returnClock + Time.deltaTime, 0, returnFadeOutLength);
                returnText.color = new Color(1, 1, 1, Mathf.Lerp(1, 0, Mathf.InverseLerp(0, returnFadeOutLength, returnClock)));
                if (returnClock == returnFadeOutLength)
                {
                    returnStage = 0;
                    returnClock = 0;
                }
                break;
        }
        // This is the same fade again for the checkpoint prompt, which Astro triggers on every
        // part pickup.
        switch (checkpointStage)
        {
            case 1:
                checkpointClock = Mathf.Clamp(checkpointClock + Time.deltaTime, 0, checkpointFadeInlength);
                checkpointText.color = new Color(1, 1, 1, Mathf.Lerp(0, 1, Mathf.InverseLerp(0, checkpointFadeInlength, checkpointClock)));
                if (checkpointClock == checkpointFadeInlength)
                {
                    checkpointStage = 2;
                    checkpointClock = 0;
                }
                break;
            case 2:
                checkpointClock = Mathf.Clamp(checkpointClock + Time.deltaTime, 0, checkpointShowLength);

                if (checkpointClock == checkpointShowLength)
                {
                    checkpointStage = 3;
                    checkpointClock = 0;
                }
                break;
            case 3:
                checkpointClock = Mathf.Clamp(checkpointClock + Time.deltaTime, 0, checkpointFadeOutLength);
                checkpointText.color = new Color(1, 1, 1, Mathf.Lerp(1, 0, Mathf.InverseLerp(0, checkpointFadeOutLength, checkpointClock)));
                if (checkpointClock == checkpointFadeOutLength)
                {
                    checkpointStage = 0;
                    checkpointClock = 0;
                }
                break;
        }
    }

    /// <summary>
    /// The clock is not reset here; it is 0 while the prompt is idle, but a call during a running
    /// animation starts the fade-in from the time already on the clock, capped at the fade-in
    /// length.
    /// </summary>
    public void ShowReturnText() {
        returnStage = 1;
    }

    /// <summary>
    /// Each pickup restarts the checkpoint prompt at stage 1, following the same clock rule as
    /// ShowReturnText.
    /// </summary>
    public void ShowCheckpointText() {
        checkpointStage = 1;
    }
}
