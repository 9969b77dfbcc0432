using UnityEngine;

public class HideThisIfIOS : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
    }

}
