using UnityEngine;

/// <summary>
/// A dog's bowl: its path is complete when it reaches one of its own.
/// </summary>
public class EndNode : Node
{
    public Renderer bowlRend;
    public GameObject eatingEmitters;
}
