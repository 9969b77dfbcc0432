/*
 * Snaps to the nearest node on its first Update and then follows that node's connection. When a
 * dog occupies the node, it hides its art and plays the eat effect and sound once; when the node
 * is freed, the art returns. The active flag limits each reaction to the change of state. It adds
 * itself to GameManager.bulbs in Start.
 */
using UnityEngine;

public class Bulb : MonoBehaviour
{
    public Node owner;

    public bool active;

    public GameObject artContainer;

    private void Awake()
    {
        
    }

    private void Start()
    {
        GameManager.instance.bulbs.Add(this);
    }

    // Update is called once per frame
    private void Update()
    {
        if(owner == null)
        {
            // Keeps the node closest to this object in world space; the comparison is strict, so
            // on a tie the earlier node in the list wins.
            foreach(Node n in GameManager.instance.nodes)
            {
                if (owner == null)
                {
                    owner = n;
                }
                else if (Vector3.Distance(n.transform.position, transform.position) < Vector3.Distance(owner.transform.position, transform.position))
                {
                    owner = n;
                }

            }
            gameObject.transform.position = owner.transform.position;
        }

        if(owner.currentlyConnectedTo != null && !active)
        {
            artContainer.SetActive(false);
            SolriVia.SparklerManager.Emit("Eat", artContainer.transform.position);

            SolriVia.GlobalSounds.PlayGlobal("EatHam");
            active = true;
        }
        else if (owner.currentlyConnectedTo == null && active)
        {
            artContainer.SetActive(true);
            active = false;
        }
    }
}
