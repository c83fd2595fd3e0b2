/*
 * Toggles pause with the Cancel input by setting Time.timeScale to 0 and showing a panel, and
 * restores both on resume. debounce makes a held key toggle only once, and it clears when the axis
 * reads 0.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PauseMenuHandler : MonoBehaviour
{
    [SerializeField] private string menuName;
    [SerializeField] private GameObject pausePanel;
    bool debounce;
    private void Start()
    {
        pausePanel.SetActive(false);
    }

    private void Update()
    {
        if (Input.GetAxisRaw("Cancel") > 0 && !debounce)
        {
            debounce = true;
            // timeScale itself is the pause flag, and ShipRepair also checks it so that input is
            // ignored while paused.
            if (Time.timeScale > 0) { //If the game is unpaused
                pausePanel.SetActive(true);
                Time.timeScale = 0;
            }
            else
            {
                ResumeGame();
            }
        }
        else if (Input.GetAxisRaw("Cancel") == 0)
            debounce = false;
    }

    public void ResumeGame() {
        Time.timeScale = 1;
        pausePanel.SetActive(false);
    }

    /// <summary>
    /// timeScale goes back to 1, so the next game does not start paused.
    /// </summary>
    public void LoadMenu() {
        Time.timeScale = 1;
        SceneManager.LoadScene(menuName);
    }
}
