/*
 * Replaces the current scene with the scene at build index 0.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GUIGoToMainMenu : MonoBehaviour
{
    public void GoToMainMenu()
    {
        SceneManager.LoadScene(0);
    }
}
