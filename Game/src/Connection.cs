/*
 * Holds one dog's path across the board as an ordered node list that starts at its StartNode.
 * TryAddNode runs CheckNodeOk, which tests distance, lock-list direction and end type, then
 * SetUpConnectedNode and NodeSetup append the node. Reaching one of the listed ends sets complete,
 * starts the eating state and notifies GameManager. TryRemoveNode cuts the path back from a given
 * node through RemoveNode. CalculateTubeState rebuilds the tube pieces and poses the dog to match
 * the list. Every node this dog owns has currentlyConnectedTo set to it, and connectingIndex holds
 * the node's position in nodes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Connection
{
    private Vector3 vectorUp = Vector3.up;
    /// <summary>
    /// Half-unit lift used for the dog's head position and for removal effects.
    /// </summary>
    private Vector3 upPointFive = new Vector3(0, 0.5f, 0);

    /// <summary>
    /// The bowls this dog may finish on; CheckNodeOk rejects any other EndNode.
    /// </summary>
    public List<EndNode> ends = new List<EndNode>();

    /// <summary>
    /// Index 0 is always the node passed to the constructor; the last entry is the dog's head, and
    /// it never gets a tube piece.
    /// </summary>
    public List<Node> nodes;

    public StartNode start;

    public List<Vector3> points = new List<Vector3>(); //world positions points that make up the dog's spline when it functioning correctly

    public Color mainCol;
    public Color secondCol;

    /// <summary>
    /// Set once the path reaches an entry of ends; while it is true, both TryAddNode overloads
    /// refuse new nodes.
    /// </summary>
    public bool complete;

    private bool eating;

    public Connection(Node _start, List<EndNode> _end, Color _col, Color _secCol)
    {
 
        secondCol = _secCol; // Dog's Color
        mainCol = _col; // Dog's Background color

        ends = _end;

        // Must run first, because it assigns start, which the SetDogColours calls below
        // dereference.
        ConnectionSetup(_start);
        SetDogColours(start.doggoActualFront);
        SetDogColours(start.doggoActualBack);

        foreach (EndNode end in ends)
        {
            // Each bowl uses mainCol for both shader colours.
            end.bowlRend.material.SetColor("_ColorUnder", mainCol);
            end.bowlRend.material.SetColor("_Color", mainCol);
        }

        SetDogColours(start.backTwoSpaceTube);
        SetDogColours(start.frontTwoSpaceTube);
    }

    public void HighlightDog()
    {
        foreach(Node node in nodes)
        {
            node.highlighted = true;   // Makes all Nodes highlighted 
        }
    }

    public void DeHighlightDog()
    {
        foreach (Node node in nodes)
        {
            node.highlighted = false;
        }
    }

    /// <summary>
    /// Connection is not a MonoBehaviour, so SetEating runs this on GameManager.instance; it plays
    /// the loop once per frame and ends when complete turns false.
    /// </summary>
    IEnumerator EatingSoundsPlayer() // Plays slurping sound while eatting
    {
        while (complete) 
        {
            SolriVia.GlobalSounds.PlayGlobal("EatFoodLoop");
            yield return null;
        }
    }

    /// <summary>
    /// Besides the sound, it toggles the eating emitters on the tail only when the tail is an
    /// EndNode. It also plays EAT_DOGBOWL on both halves for either value, and passes the value to
    /// the back animator's Eating bool.
    /// </summary>
    void SetEating(bool value) // Depedendant on the complete variable; Literally set eating sound
    {
        eating = value;

        if (value)
        {
            GameManager.instance.StartCoroutine(EatingSoundsPlayer());  // Slurping sound here
        }
        else
        {
            GameManager.instance.StopCoroutine(EatingSoundsPlayer());
        }

        if (nodes[nodes.Count - 1] is EndNode)
        {
            (nodes[nodes.Count - 1] as EndNode).eatingEmitters.SetActive(value);  // Also sets emitters, half underwater, false or true
        }

        start.frontAnim.Play("EAT_DOGBOWL");
        start.backAnim.Play("EAT_DOGBOWL");
        start.backAnim.SetBool("Eating", value);
    }

    /// <summary>
    /// Both calls use the first Renderer that GetComponentInChildren finds, which can be _go
    /// itself; reading .material gives that renderer its own material instance.
    /// </summary>
    void SetDogColours(GameObject _go) // Makes the dog the same colours as the board, public colours asigned in editor
    {
        _go.GetComponentInChildren<Renderer>().material.SetColor("_Color", mainCol); // Main Colour that changes for whatever tile the dog is on 
        _go.GetComponentInChildren<Renderer>().material.SetColor("_ColorUnder", secondCol); // Stays solid on dog renderer components
    }

    void ConnectionSetup(Node _start)  //Initializes list and puts in first item in case of early exit
    {
        nodes = new List<Node>();
        // If _start is not a StartNode, start becomes null, but nodes[0] still holds _start.
        start = _start as StartNode;  // Sets the StartNode that was called and then null cast to start variable (As StartNode)
        nodes.Add(_start);  // Puts sart node into node List
    }

    /// <summary>
    /// Checks run in order: ownership, distance from the tail, completion, lock-list direction,
    /// StartNode, foreign EndNode. Grid neighbours sit 1.0 apart and pass. A diagonal (about 1.41)
    /// falls in the 1.2 to 1.9 band and first needs a bridge node. Anything between 1.1 and 1.2, or
    /// 1.9 and above (such as 2.0), is rejected.
    /// </summary>
    bool CheckNodeOk(Node _node, bool allowSurroundingNodes = true) // If nodes is not null and active node is not null and same type and distance check and passes, return true, to start dog growth 
    {
        if (nodes == null)
        {
            nodes = new List<Node>();
            nodes.Add(start);
        }

        if (_node.currentlyConnectedTo != null)
        {
            return false;
        }

        if (_node == null)
        {
            return false;
        }

        float dis = Vector3.Distance(nodes[nodes.Count - 1].transform.position, _node.transform.position);

        //Lets be a bit more commitmental with our connections.
        if (dis < 1.9f && dis > 1.2f)
        {
            // Bridge attempts pass allowSurroundingNodes as false, so a bridge node cannot look
            // for a bridge of its own.
            if (allowSurroundingNodes && TryAddSurroundingNodes(_node))
            {
                // The bridge became the new tail, so the distance is measured again from it; a
                // diagonal target now measures 1.0.
                dis = Vector3.Distance(nodes[nodes.Count - 1].transform.position, _node.transform.position);
            }
            else
            {
                return false;
            }
        }

        if (dis > 1.1f)
        {
            return false;
        }

        if (complete)
        {
            return false;
        }

        // Rejects stepping from lock-list member i+1 back onto member i, so a lock list can only
        // be entered in its forward order.
        if (_node.lockList != null)
        {
            for (int i = 0; i < _node.lockList.nodes.Count-1; i++)
            {
                if(_node == _node.lockList.nodes[i] && nodes[nodes.Count - 1] == _node.lockList.nodes[i + 1])
                {
                    return false;
                }
            }
        }

        if (_node is StartNode)
        {
            return false;
        }

        if (_node is EndNode && !ends.Contains(_node as EndNode))
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Casts up to 3 units from the target along +z, -z, -x and +x in that order, and stops at the
    /// first hit node accepted as a bridge. Example: tail (0,0,0), target (1,0,1). The forward hit
    /// at (1,0,2) is 2.24 from the tail and fails, while the back hit at (1,0,0) is 1.0 away and is
    /// added.
    /// </summary>
    bool TryAddSurroundingNodes(Node _node)
    {
        if (Physics.Raycast(_node.transform.position, Vector3.forward, out RaycastHit hit, 3)) // Forward direction
        {
            Node hitNode = hit.collider.GetComponent<Node>();
            // The lockList test is on the target node, not on the hit node.
            if (hitNode != null && !(hitNode is Portal) && _node.lockList == null)
            {
                if (TryAddNode(hit.collider.GetComponent<Node>(), false))
                {
                    return true;
                }
            }
        }

        if (Physics.Raycast(_node.transform.position, Vector3.back, out hit, 3))
        {
            Node hitNode = hit.collider.GetComponent<Node>();
            if (hitNode != null && !(hitNode is Portal) && _node.lockList == null)
            {
                if (TryAddNode(hit.collider.GetComponent<Node>(), false))
                {
                    return true;
                }
            }
        }

        if (Physics.Raycast(_node.transform.position, Vector3.left, out hit, 3))
        {
            Node hitNode = hit.collider.GetComponent<Node>();
            if (hitNode != null && !(hitNode is Portal) && _node.lockList == null)
            {
                if (TryAddNode(hit.collider.GetComponent<Node>(), false))
                {
                    return true;
                }
            }
        }


        if (Physics.Raycast(_node.transform.position, Vector3.right, out hit, 3))
        {
            Node hitNode = hit.collider.GetComponent<Node>();
            if (hitNode != null && !(hitNode is Portal) && _node.lockList == null)
            {
                if (TryAddNode(hit.collider.GetComponent<Node>(), false))
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// A plain node goes straight to NodeSetup. For a lock-list node, it walks the list from that
    /// node's position to the end and adds each unconnected member that passes CheckNodeOk. It
    /// stops at the first member that fails, and completes the dog if it reaches one of ends. It
    /// always returns true, so TryAddNode's result rests on CheckNodeOk alone.
    /// </summary>
    public bool SetUpConnectedNode(Node _node)
    {
        if (_node.lockList != null)
        {

            for (int j = 0; j < _node.lockList.nodes.Count; j++)
            {
                if (_node.lockList.nodes[j] == _node)
                {
                    for (int i = j; i < _node.lockList.nodes.Count; i++)
                    {
                        // Members this or another dog already owns are skipped rather than ending
                        // the walk.
                        if (_node.lockList.nodes[i].currentlyConnectedTo == null)
                        {
                            if (CheckNodeOk(_node.lockList.nodes[i]))
                            {
                                NodeSetup(_node.lockList.nodes[i]);
                                if(ends.Contains(_node.lockList.nodes[i] as EndNode))
                                {
                                    complete = true;
                                    SetEating(complete);
                                    GameManager.instance.CheckIfAllComplete();
                                }
                            }
                            else
                            {
                                break;
                            }

                            if (_node.lockList.nodes[i] is Portal)
                            {
                                // A portal's other end is appended directly, without CheckNodeOk.
                                NodeSetup((_node.lockList.nodes[i] as Portal).otherEnd);
                            }
                        }
                    }
                }
            }
        }
        else
        {
            NodeSetup(_node);
        }

        // In a lock list, the loop above has already completed the dog at its end
        if(_node.lockList == null && ends.Contains(_node as EndNode))
        {
            complete = true;
            SetEating(complete);
            GameManager.instance.CheckIfAllComplete();
        }

        return true;
    }

    /// <summary>
    /// Sets ownership, highlight and connectingIndex, and records the node as
    /// GameManager.lastNodeAdded.
    /// </summary>
    void NodeSetup(Node _node)
    {
        GameManager.instance.lastNodeAdded = _node;

        _node.highlighted = true;
        _node.currentlyConnectedTo = this;
        nodes.Add(_node);
        _node.connectingIndex = nodes.Count - 1;
        // The new node is now the tail, and the tail must have no piece; CalculateTubeState builds
        // one after the node stops being last.
        Object.Destroy(nodes[nodes.Count - 1].doggoPiece);

        if (_node.lockList != null)
        {
            SolriVia.GlobalSounds.PlayGlobal("Splash");
        }
        else
        {
            SolriVia.GlobalSounds.PlayGlobal("Pop");
        }
    }

    /// <summary>
    /// Only logs the sign of the step (+1 or -1) when the tail and _node share an x or z
    /// coordinate; it changes no state.
    /// </summary>
    void CheckNodesAcross(Node _node)
    {
        if(nodes[nodes.Count-1].transform.position.x == _node.transform.position.x)
        {
            float dir = Mathf.Sign(_node.transform.position.z - nodes[nodes.Count - 1].transform.position.z);
            Debug.Log(dir);
        }
        if (nodes[nodes.Count - 1].transform.position.z == _node.transform.position.z)
        {
            float dir = Mathf.Sign(_node.transform.position.x - nodes[nodes.Count-1].transform.position.x);
            Debug.Log(dir);
        }
    }

    /// <summary>
    /// C# picks the overload at compile time, so a Portal held in a Node-typed variable comes here,
    /// not to the Portal overload.
    /// </summary>
    public bool TryAddNode(Node _node, bool allowSurroundingNodes = true)
    {
        if(!CheckNodeOk(_node, allowSurroundingNodes))
        {
            return false;
        }   

        if(SetUpConnectedNode(_node))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Measures the distance from the tail to the portal's otherEnd, not to the portal itself. It
    /// appends without NodeSetup, so no highlight, lastNodeAdded update or piece cleanup happens,
    /// and it emits a DirtPuff 0.4 above the portal.
    /// </summary>
    public bool TryAddNode(Portal _node)
    {
        if (complete)
        {
            return false;
        }

        if (nodes == null)
        {
            nodes = new List<Node>();
            nodes.Add(start);
        }

        if (_node == null)
        {
            return false;
        }  

        if (_node == nodes[nodes.Count - 1])
        {
            return false;
        }

        foreach (Node node in nodes)
        {

            if (node == _node)
            {
                return false;
            }
        }

        float dis = Vector3.Distance(nodes[nodes.Count - 1].transform.position, _node.otherEnd.transform.position);

        if (dis > 1.1f)
        {
            return false;
        }

        if (_node.currentlyConnectedTo != null)
        {
            return false;
        }

        _node.currentlyConnectedTo = this;
        nodes.Add(_node);

        _node.connectingIndex = nodes.Count - 1;

        SolriVia.SparklerManager.Emit("DirtPuff", _node.transform.position + vectorUp * 0.4f);

        return true;
    }

    /// <summary>
    /// Returns false only for a null list, a null node or a path holding just its start; a node
    /// that is not in the path still returns true.
    /// </summary>
    public bool TryRemoveNode(Node _node)
    {
        if (nodes == null)
        {
            return false;
        }

        if (_node == null)
        {
            return false;
        }

        // With one entry left, only the start remains, and the start is never removed.
        if (nodes.Count < 2)
        {
            return false;
        }

        bool foundNode = false;
        int index = 0;
        // Without a break, index ends at the last matching position.
        for (int i = 0; i < nodes.Count; i++)
        {
            if (nodes[i] == _node)
            {
                foundNode = true;
                index = i;
            }
        }
        if (foundNode)
        {

            // Walks backward from the tail, so each removal leaves the lower indices valid.
            // Example: with [S,A,B,C] and _node B (index 2), it removes C, then B, leaving [S,A].
            for (int i = nodes.Count - 1; i >= index; i--)
            {
                if (!(nodes[i] is StartNode))
                {
                    nodes[i].currentlyConnectedTo = null;
                    if (ends.Contains(nodes[i] as EndNode))
                    {
                        complete = false;
                        SetEating(complete);
                        GameManager.instance.CheckIfAllComplete();
                    }
                    RemoveNode(nodes[i]);
                }
            }

            // A portal left as the tail is also dropped unless the node before it is its own
            // otherEnd.
            if (nodes[nodes.Count - 1] is Portal)
            {
                if (nodes[nodes.Count - 2] != null && (nodes[nodes.Count - 2] != (nodes[nodes.Count - 1] as Portal).otherEnd))
                {
                    RemoveNode(nodes[nodes.Count - 1]);
                }
            }

            // If the new tail sits inside a lock list but is not that list's last member, the call
            // repeats on it, so a dog cannot stop partway through a lock list.
            if (nodes[nodes.Count - 1].lockList != null)
            {
                if (nodes[nodes.Count - 1] != nodes[nodes.Count - 1].lockList.nodes[nodes[nodes.Count-1].lockList.nodes.Count-1])
                {
                    if (nodes[nodes.Count-1].currentlyConnectedTo == this)
                    {
                        TryRemoveNode(nodes[nodes.Count - 1]);
                    }
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Clears ownership, highlight and completion, and destroys the node's piece. The effect and
    /// sound it plays are the splash set for lock-list nodes and the pop set otherwise.
    /// </summary>
    public void RemoveNode(Node _node)
    {
        _node.currentlyConnectedTo = null;
        _node.highlighted = false;

        if (ends.Contains(_node as EndNode))
        {
            complete = false;

            SetEating(complete);
            GameManager.instance.CheckIfAllComplete();
        }

        nodes.Remove(_node);

        if (_node.doggoPiece != null)
        {
            Object.Destroy(_node.doggoPiece);
        }

        // The new tail's piece was shaped for a neighbour that has just gone; removing it keeps
        // the tail without a piece.
        if (nodes[nodes.Count - 1].doggoPiece != null)
        {
            Object.Destroy(nodes[nodes.Count - 1].doggoPiece);
            nodes[nodes.Count - 1].doggoPiece = null;
        }

        if (_node.lockList != null)
        {
            SolriVia.SparklerManager.Emit("Splash", _node.transform.position + vectorUp);
        }
        else
        {
            SolriVia.SparklerManager.Emit("RemoveDog", _node.transform.position + upPointFive);
        }

        if (_node.lockList != null)
        {
            SolriVia.GlobalSounds.PlayGlobal("Splash");
        }
        else
        {
            SolriVia.GlobalSounds.PlayGlobal("Pop");
        }
    }

    // If a tube state change acurs it happens here
    public void CalculateTubeState() 
    {
        // Builds a piece only for a middle node that lacks one; the start and the tail are
        // skipped. It then places and poses the dog's front and back.
        if(nodes.Count == 1)
        {
        }
        else
        {
            for (int i = 0; i < nodes.Count; i++)
            {
                if (i == 0 || (i == nodes.Count - 1))
                {

                }
                else
                {
                    if(nodes[i].doggoPiece == null && (i+1 < nodes.Count && i-1>=0))
                    {
                        GameObject holder;

                        if(!(nodes[i] is Portal)) // Any GameObject that is not a Portal
                        {
                            // cur spans from the previous node to the next one; if either its x or
                            // its z is zero, the path runs straight through this node.
                            Vector3 cur = nodes[i + 1].transform.position - nodes[i - 1].transform.position;  //Sets cur to nodes
                            Vector3 dir = nodes[i].transform.position - nodes[i - 1].transform.position;  //Sets dir to nodes
                            if(cur.x == 0 || cur.z == 0) // Straight paths
                            {
                                holder = Object.Instantiate(start.straightTubePrefab, nodes[i].transform.position, Quaternion.identity);  // Shows sprite in world
                                SetDogColours(holder);  //Edits color
                                nodes[i].doggoPiece = holder; // Sets doggopiece to holder go now rotates
                                holder.transform.LookAt(nodes[i + 1].transform.position);  // Specifcly rotates straight pieces
                            }
                            else//right and left paths
                            {
                                // Rotates cur into the frame of the incoming step dir. Example:
                                // coming along +z from (0,0,0) to (0,0,1) and going on to (-1,0,1)
                                // gives an angle of 0 and cur.x of -1, which is below 0.5, so the
                                // right prefab is used. Going on to (1,0,1) gives cur.x of 1 and
                                // the left prefab.
                                cur = (Quaternion.Euler(0, 90 * dir.x + 180 * dir.z, 0) * cur);
                                if (cur.x < 0.5f)
                                {
                                    holder = Object.Instantiate(start.rightTubePrefab);
                                    SetDogColours(holder);
                                    nodes[i].doggoPiece = holder;
                                    if (dir.z == -1)
                                    {
                                        holder.transform.rotation = Quaternion.Euler(0, ReturnRot(dir, true).y, 0);
                                    }
                                    else
                                    {
                                        holder.transform.rotation = Quaternion.Euler(0, ReturnRot(dir, false).y, 0);

                                    }

                                }
                                else
                                {
                                    holder = Object.Instantiate(start.leftTubePrefab);
                                    SetDogColours(holder);
                                    nodes[i].doggoPiece = holder;
                                    holder.transform.rotation = Quaternion.Euler(0, ReturnRot(dir, false).y, 0);
                                }

                            }
                            if (nodes[i].doggoPiece != null)
                            {
                                nodes[i].doggoPiece.transform.position = nodes[i].transform.position;
                            }
                            else
                            {
                                Debug.LogWarning("Piece not spawned", start);
                            }
                        }
                        else
                        {
                            

                            // A portal entered from its otherEnd gets the up piece, facing the
                            // next node; otherwise it gets the down piece, facing the previous
                            // node.
                            if (nodes[i - 1] == (nodes[i] as Portal).otherEnd)
                            {
                                holder = Object.Instantiate(start.upTubePrefab, nodes[i].transform.position, Quaternion.identity);
                                holder.transform.LookAt(nodes[i + 1].transform.position);
                            }
                            else
                            {
                                holder = Object.Instantiate(start.downTubePrefab, nodes[i].transform.position, Quaternion.identity);
                                holder.transform.LookAt(nodes[i - 1].transform.position);
                            }
                            SetDogColours(holder);
                            nodes[i].doggoPiece = holder;
                        }
                    }
                }
            }
        }


        if(nodes.Count > 0)
        {
            // The front always sits half a unit above the tail node.
            start.doggoFrontParent.transform.position = nodes[nodes.Count - 1].transform.position + upPointFive;
        }

        if (nodes.Count-2 >= 0)
        {
            // It looks at 2*pos minus the previous node's raised position, which points away from
            // that node. Example: front at (1,0.5,0), previous node at (0,0.5,0), target
            // (2,0.5,0).
            start.doggoFrontParent.transform.LookAt(start.doggoFrontParent.transform.position - (nodes[nodes.Count-2].transform.position + upPointFive) + start.doggoFrontParent.transform.position);
        }

        if(nodes.Count >= 2)
        {
            start.doggoFrontParent.transform.LookAt(start.doggoFrontParent.transform.position - (nodes[nodes.Count - 2].transform.position + upPointFive) + start.doggoFrontParent.transform.position);
            // The back faces the first node after the start.
            start.doggoBackParent.transform.LookAt(nodes[1].transform.position + upPointFive);
        }

        start.frontTwoSpaceTube.SetActive(false);
        // Both connector tubes are turned off here, and each pose below turns back on the ones it
        // needs.
        start.backTwoSpaceTube.SetActive(false);

        // The pose follows the tail: only the start present (sitting), a portal, an EndNode (front
        // pulled back 0.5 with no new animation), exactly two nodes, or longer.
        if (nodes.Count == 1)
        {
            start.doggoFrontParent.transform.rotation = start.doggoBackParent.transform.rotation;

            start.doggoActualFront.transform.localPosition = Vector3.zero;  // Sleeping puppy, resets to 0,0,0
            start.doggoActualBack.transform.localPosition = Vector3.zero;

            start.backAnim.SetBool("Sitting", true);
            start.frontAnim.Play("SIT_IDLE00");
            start.backAnim.Play("SIT_IDLE00");
        }
        else if (nodes[nodes.Count - 1] is Portal)
        {
            start.backTwoSpaceTube.SetActive(true);

            start.doggoActualFront.transform.localPosition = Vector3.zero; // Puppy Being Teleported Active Animation
            start.doggoActualBack.transform.localPosition = Vector3.forward * 0.25f;

            start.backAnim.SetBool("Sitting", false);
            start.frontAnim.Play("PORTAL_IDLE00");
            start.backAnim.Play("IDLE02");
        }
        else if (nodes[nodes.Count - 1] is EndNode)
        {
            start.backTwoSpaceTube.SetActive(true);

            start.doggoActualFront.transform.localPosition = Vector3.forward * -0.5f;
            start.doggoActualBack.transform.localPosition = Vector3.forward * 0.25f;
        }
        else if (nodes.Count == 2)
        {
            start.backTwoSpaceTube.SetActive(true);
            start.frontTwoSpaceTube.SetActive(true);

            start.doggoActualFront.transform.localPosition = Vector3.forward * -0.25f;
            start.doggoActualBack.transform.localPosition = Vector3.forward * 0.25f;

            start.backAnim.SetBool("Sitting", false);
            start.frontAnim.Play("IDLE00");
            start.backAnim.Play("IDLE02");
        }
        else
        {
            start.backTwoSpaceTube.SetActive(true);
            start.frontTwoSpaceTube.SetActive(true);

            start.doggoActualFront.transform.localPosition = Vector3.forward * -0.25f;
            start.doggoActualBack.transform.localPosition = Vector3.forward * 0.25f;

            start.backAnim.SetBool("Sitting", false);
            start.frontAnim.Play("IDLE00");
            start.backAnim.Play("IDLE02");
        }

        // A dog that has reached a bowl is never left sitting, whichever pose branch ran above.
        if (ends.Contains(nodes[nodes.Count - 1] as EndNode)) // Dog attempts to eat
        {
            start.backAnim.SetBool("Sitting", false);
        }

        start.highlightUpdated = false;
    }

    /// <summary>
    /// Only the y part is used: +z gives 0, -z gives 90 (-90 when reverse is set), +x gives 90, and
    /// any other dir gives -90.
    /// </summary>
    Vector3 ReturnRot(Vector3 dir, bool reverse) // Tube prefab rotation update
    {
        if (dir.z == 1)
        {
            return new Vector3(0, 0, 0);
        }
        if (dir.z == -1)
        {
            if (!reverse)
            {
                return new Vector3(0, 90, 0); // Occours when down direction is used
            }
            else
            {
                return new Vector3(0, -90, 0);
            }
        }
        if (dir.x == 1)
        {
            return new Vector3(0, 90, 0); // Occours when Right direction is used
        }
        else
        {
            return new Vector3(0, -90, 0); // Occours when Left direction is used
        }
    }

    public static Vector3 GetPoint (Vector3 p0, Vector3 p1, Vector3 p2, float t) //returns a worldspace sample of a Quadratic Bezier curve defined by 3 points
    {
        // Nested lerps (de Casteljau): t=0 gives p0, t=1 gives p2, and t=0.5 gives 0.25*p0 +
        // 0.5*p1 + 0.25*p2. Vector3.Lerp clamps t to the range 0 to 1.
        return Vector3.Lerp(Vector3.Lerp(p0, p1, t), Vector3.Lerp(p1, p2, t), t);
    }
}
