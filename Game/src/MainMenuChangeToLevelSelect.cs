using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Kept across the load of the main menu, it opens the menu on its level select screen.
/// </summary>
public class MainMenuChangeToLevelSelect : MonoBehaviour
{
    void Awake()
    {
        SceneManager.sceneLoaded += ShowLevelSelect;
    }

    void OnDestroy()
    {
        SceneManager.sceneLoaded -= ShowLevelSelect;
    }

    void ShowLevelSelect(Scene scene, LoadSceneMode mode)
    {
        FindObjectOfType<GUILevelSwapper>(true).gameObject.SetActive(true);
        Destroy(gameObject);
    }
}
