/*
 * Component whose Awake is empty, so adding it changes nothing.
 */
using UnityEngine;

public class HideThisIfWebGL : MonoBehaviour
{
    void Awake()
    {
    }
}
