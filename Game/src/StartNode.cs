using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The node a dog sits on at the start; it holds the dog's parts and makes its Connection.
/// </summary>
public class StartNode : Node
{
    public List<EndNode> ends; // this dog's bowls

    public Color secondColour; // the dog's second colour

    public GameObject doggoFrontParent;
    public GameObject doggoBackParent;
    public GameObject doggoActualFront;
    public GameObject doggoActualBack;
    public GameObject frontTwoSpaceTube;
    public GameObject backTwoSpaceTube;

    public GameObject straightTubePrefab;
    public GameObject leftTubePrefab;
    public GameObject rightTubePrefab;
    public GameObject upTubePrefab;
    public GameObject downTubePrefab;

    public Animator frontAnim;
    public Animator backAnim;

    public bool highlightUpdated;

    public override void Start()
    {
        base.Start();

        currentlyConnectedTo = new Connection(this, ends, GameManager.instance.GetDogColour(), secondColour);
        GameManager.instance.connections.Add(currentlyConnectedTo);
        currentlyConnectedTo.CalculateTubeState();
    }
}
