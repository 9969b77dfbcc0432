/*
 * Deactivates the attached GameObject as soon as this component awakes.
 */
using UnityEngine;

public class HideThisIfPC : MonoBehaviour
{
    void Awake()
    {
        // Deactivating here also hides any children before the first rendered frame.
        gameObject.SetActive(false);
    }
}
