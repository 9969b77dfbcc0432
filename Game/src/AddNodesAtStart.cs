/*
 * 0.1 seconds after Start, makes the start node's connection current in GameManager, adds each
 * listed node through TryAddNode in order, then recalculates the current connection's tube state.
 */
using System.Collections.Generic;
using UnityEngine;

public class AddNodesAtStart : MonoBehaviour
{

    public StartNode start;
    public List<Node> nodes = new List<Node>();

    void Start()
    {
        Invoke("SetUp", 0.1f);
    }

    void SetUp()
    {
        GameManager.instance.currentConnection = start.currentlyConnectedTo;
        foreach (var item in nodes)
        {
            GameManager.instance.TryAddNode(item);
        }

        GameManager.instance.currentConnection.CalculateTubeState();
    }
}
