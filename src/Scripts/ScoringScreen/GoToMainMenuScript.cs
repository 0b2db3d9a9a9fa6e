/*
 * Loads the scene at build index 0 when GoToMainMenu is called.
 */
using UnityEngine;

public class GoToMainMenuScript : MonoBehaviour
{
    public void GoToMainMenu()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene(0);
    }
}
