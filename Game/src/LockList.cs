using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A run of nodes (water) that must be entered in this order; each of them points back here.
/// </summary>
public class LockList : MonoBehaviour
{
    public List<Node> nodes;
}
