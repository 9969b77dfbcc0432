using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadLevel : MonoBehaviour
{
    /// <summary>
    /// Build settings index, set in the inspector.
    /// </summary>
    public int sceneIndex;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void GoToScene()
    {
        SceneManager.LoadScene(sceneIndex);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
