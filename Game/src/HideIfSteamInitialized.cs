using UnityEngine;
using UnityEngine.SceneManagement;

public class HideIfSteamInitialized : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Checked once at Start; the object is shown only while SteamManager is not initialized.
        gameObject.SetActive(!SteamManager.Initialized);
    }
}
