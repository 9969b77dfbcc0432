using UnityEngine;

public class HideThisIfAdsRemoved : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        
    }

    public void CheckIfShouldBeHiddenAndHide()
    {
        // Only hides and never re-shows. A missing key reads as 0, so the object stays visible.
        if(PlayerPrefs.GetInt("remove_ads") == 1)
        {
            gameObject.SetActive(false);
        }
    }
}
