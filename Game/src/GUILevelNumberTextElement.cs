using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GUILevelNumberTextElement : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Shows the raw build index, so scene order in build settings sets the number.
        GetComponent<Text>().text = "Level " + SceneManager.GetActiveScene().buildIndex;        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
