using UnityEngine;

/// <summary>
/// Base agent class from which the other Agents extend.
/// An Agent is a component you can drop into a scene and which just does one thing, e.g play particles
/// It can have user-controllable params, like colours, prefabs, time delays etc which can be setup in the editor.
/// At runtime, other game system components can access it and send it commands to play
/// This indirection avoids each game component having a bespoke implementation of how to play a sparkle, white flash, ddouble jump shlep. The mechanics of each of those things are
/// exposed and managed by a centralised Agent, and in code you simple request that it be played, and where.
/// </summary>
namespace SolriVia
{
    public class SparklerAgent : MonoBehaviour
    {
        /// <summary>
        /// This particle system, and all its children, will be detected and played. You can have as many as you like!
        /// </summary>
        [Header("Base Agent Settings")]
        [Range(0, 200)]
        public int minEmission;
        [Range(0, 200)]
        public int maxEmission;
        public bool debugThis;
        protected ParticleSystem[] ps;
        /// <summary>
        /// Agents will be found in the scene by its game object name
        /// </summary>
        public virtual void Start()
        {

            ps = GetComponentsInChildren<ParticleSystem>();
            if (ps.Length < 1)
            {

                Debug.LogError("SparklerAgent " + name + " cannot find a ParticleSystem");
            }
            transform.position = Vector3.down * 1000;
        }

        /// <summary>
        /// Emits the particle at the passed pos.
        /// e.g SparklerManager.Emit("SparkleBlue", new Vector3(10, 10, 10));
        /// </summary>
        /// <param name="pos"></param>
        public virtual GameObject Play(Vector3 pos)
        {
            return Play(pos, minEmission, maxEmission);
        }

        /// <summary>
        /// Emits particle at the passed position, but facing the direction passed in
        /// </summary>
        /// <param name="pos"></param>
        /// <param name="fwd"></param>
        public virtual GameObject Play(Vector3 pos, Vector3 fwd)
        {
            transform.LookAt(transform.position + fwd);
            return Play(pos, minEmission, maxEmission);
        }

        /// <summary>
        /// Emits particle at the passed position, using the alignment passed in
        /// </summary>
        /// <param name="pos"></param>
        /// <param name="align"></param>
        public virtual GameObject Play(Vector3 pos, Quaternion align)
        {
            transform.rotation = align;
            return Play(pos, minEmission, maxEmission);
        }

        /// <summary>
        /// Emits particle at the passed position, but facing the direction passed in
        /// </summary>
        /// <param name="pos"></param>
        /// <param name="fwd"></param>
        public virtual GameObject Play(Vector3 pos, Vector3 fwd, int minNum, int maxNum)
        {
            transform.LookAt(transform.position + fwd);
            return Play(pos, minNum, maxNum);
        }

        /// <summary>
        /// Emits particle at the passed position, using the alignment passed in
        /// </summary>
        /// <param name="pos"></param>
        /// <param name="align"></param>
        public virtual GameObject Play(Vector3 pos, Quaternion align, int minNum, int maxNum)
        {
            transform.rotation = align;
            return Play(pos, minNum, maxNum);
        }

        /// <summary>
        /// Emits the particle at the passed pos, emitting a random number of particles
        /// between minNum and maxNum from each particle system
        /// e.g SparklerManager.Emit("SparkleBlue", new Vector3(10, 10, 10), 3, 5);
        /// </summary>
        /// <param name="pos"></param>
        /// <param name="minNum"></param>
        /// <param name="maxNum"></param>
        public virtual GameObject Play(Vector3 pos, int minNum, int maxNum)
        {
            if (debugThis) Debug.Log("Sparkler Agent " + name + " emitting at pos " + pos);
            transform.position = pos;
            foreach (ParticleSystem p in ps)
            {
                int num = Random.Range(minNum, maxNum + 1);
                p.Emit(num);
            }
            return gameObject;
        }

        /// <summary>
        /// Stops the emission of the agent.
        /// e.g SparklerManager.Stop("SparkleBlue");
        /// </summary>
        public virtual GameObject Stop()
        {
            if (debugThis) Debug.Log("Sparkler Agent " + name + " stopped");
            foreach (ParticleSystem p in ps)
            {
                p.Stop();
            }
            return gameObject;
        }
    }
}
