using UnityEngine;

public class HideThisIfMobile : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
    }

}
