/*
 * Drives the main menu: UI buttons call these public methods to start the game scene, switch
 * between the menu and about panels, or quit.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenuHandler : MonoBehaviour
{
    [SerializeField] private string gameScene;
    [SerializeField] private GameObject menuPanel;
    [SerializeField] private GameObject aboutPanel;

    private void Start()
    {
        menuPanel.SetActive(true);
        aboutPanel.SetActive(false);
    }

    public void LoadGameScene() {
        SceneManager.LoadScene(gameScene);
    }

    public void ShowMenuPanel() {
        menuPanel.SetActive(true);
        aboutPanel.SetActive(false);
    }

    public void ShowAboutPanel() {
        menuPanel.SetActive(false);
        aboutPanel.SetActive(true);    
    }

    /// <summary>
    /// Application.Quit has no effect when running inside the Unity editor.
    /// </summary>
    public void ExitGame() {
        Application.Quit();
    }
}
