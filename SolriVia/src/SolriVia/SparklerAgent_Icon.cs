using UnityEngine;

/// <summary>
/// Extends the Sparkler agent to turn on and off a single icon, animated or not.
/// If the icon has an animator, the manager will trigger a call to "On" at play and "Off" at stop
/// </summary>
///
namespace SolriVia
{
    public class SparklerAgent_Icon : SparklerAgent
    {

        Animator anim;
        bool on;

        public override void Start()
        {
            transform.position = Vector3.down * 1000;
            anim = GetComponent<Animator>();
        }

        void Update()
        {
            if (anim == null)
            {
                transform.localScale = Vector3.Slerp(transform.localScale, on ? Vector3.one : Vector3.zero, Time.deltaTime * 5);
            }
        }

        /// <summary>
        /// Shows the icon at the passed pos.
        /// e.g SparklerManager.Emit("SparkleBlue", new Vector3(10, 10, 10));
        /// </summary>
        /// <param name="pos"></param>
        public override GameObject Play(Vector3 pos)
        {
            on = true;
            transform.position = pos;
            if (anim) anim.SetTrigger("On");
            return gameObject;
        }

        /// <summary>
        /// The icon has no particles to count, so the base agent's other Play overloads, which end here, show it at the passed pos.
        /// </summary>
        /// <param name="pos"></param>
        /// <param name="minNum"></param>
        /// <param name="maxNum"></param>
        public override GameObject Play(Vector3 pos, int minNum, int maxNum)
        {
            return Play(pos);
        }

        public override GameObject Stop()
        {
            on = false;
            if (anim) anim.SetTrigger("Off");
            return gameObject;
        }
    }
}
