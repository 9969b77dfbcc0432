using System.Collections;
using UnityEngine;

/// <summary>
/// One square of the level's grid, which a dog's path can take.
/// </summary>
public class Node : MonoBehaviour
{
    public Connection currentlyConnectedTo; // the dog whose path holds this node
    public LockList lockList; // the lock list (water) this node is part of, if any
    public int connectingIndex; // this node's place in that dog's path
    public GameObject doggoPiece; // the tube piece drawn on this node
    public bool highlighted;

    public virtual void Start()
    {
        GameManager.instance.nodes.Add(this);
    }

    void OnMouseDown()
    {
        GameManager.instance.TryAddNode(this);
        StartCoroutine(CalcTubeStateNextFrame());
    }

    /// <summary>
    /// Waits a frame, so that the tube pieces destroyed this frame are gone, then rebuilds the
    /// current dog.
    /// </summary>
    public IEnumerator CalcTubeStateNextFrame()
    {
        yield return null;

        if (GameManager.instance.currentConnection != null)
        {
            GameManager.instance.currentConnection.CalculateTubeState();
        }
    }
}
