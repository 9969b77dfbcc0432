/*
 * Makes this object the EventSystem's current UI selection.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class HighlightThis : MonoBehaviour
{
    public void SelectThis()
    {
        EventSystem.current.SetSelectedGameObject(gameObject);
    }
}
