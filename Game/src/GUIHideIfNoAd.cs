using UnityEngine;

public class GUIHideIfNoAd : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // showAd is read once at Start; later changes are not reflected.
        gameObject.SetActive(GameManager.instance.showAd);
    }
}
