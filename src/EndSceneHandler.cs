/*
 * Loads the scene named in menuName when LoadMenu is called.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class EndSceneHandler : MonoBehaviour
{
    [SerializeField] private string menuName;
    public void LoadMenu() {
        SceneManager.LoadScene(menuName);
    }
}
