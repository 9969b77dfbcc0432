/*
 * Deactivates its game object as soon as Start runs, unconditionally.
 */
using UnityEngine;

public class OnlyShowOnWebGL : MonoBehaviour
{
    private void Start()
    {
        gameObject.SetActive(false);
    }
}
