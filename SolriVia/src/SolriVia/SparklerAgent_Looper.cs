using System.Collections;
using UnityEngine;

/// <summary>
/// Extends the Sparkler agent to play a burst every 'x' seconds over y seconds
/// </summary>
///
namespace SolriVia
{
    public class SparklerAgent_Looper : SparklerAgent
    {
        [Header("Looper Settings")]
        [Tooltip("When played, how many seconds will the looper repeat that emission for?")]
        public float emissionTime = 5;
        [Tooltip("How long will the agent delay before emitting again at the same position? The larger this number the less likely collisions will be with multiple simultaneous emissions")]
        public float emissionStep = 0.2f;
        [Tooltip("How much random variance can be added to each emission step? The larger this number the less likely collisions will be with multiple simultaneous emissions")]
        public float emissionStepVariance = 0.05f;
        int activeEmissions;

        /// <summary>
        /// Repeatedly emits the particle at the passed pos.
        /// e.g SparklerManager.Emit("SparkleBlue", new Vector3(10, 10, 10));
        /// </summary>
        /// <param name="pos"></param>
        public override GameObject Play(Vector3 pos)
        {
            StartCoroutine(DoEmission(pos, transform.rotation));
            return gameObject;
        }
        /// <summary>
        /// Repeatedly emits particle at the passed position, but facing the direction passed in
        /// </summary>
        /// <param name="pos"></param>
        /// <param name="fwd"></param>
        public override GameObject Play(Vector3 pos, Vector3 fwd)
        {
            StartCoroutine(DoEmission(pos, Quaternion.LookRotation(fwd, Vector3.up)));
            return gameObject;
        }

        /// <summary>
        /// Repeatedly emits particle at the passed position, using the alignment passed in
        /// </summary>
        /// <param name="pos"></param>
        /// <param name="align"></param>
        public override GameObject Play(Vector3 pos, Quaternion align)
        {
            StartCoroutine(DoEmission(pos, align));
            return gameObject;
        }

        /// <summary>
        /// Repeatedly emits particle at the passed position, but facing the direction passed in
        /// </summary>
        /// <param name="pos"></param>
        /// <param name="fwd"></param>
        public override GameObject Play(Vector3 pos, Vector3 fwd, int minNum, int maxNum)
        {
            minEmission = minNum;
            maxEmission = maxNum;
            StartCoroutine(DoEmission(pos, Quaternion.LookRotation(fwd, Vector3.up)));
            return gameObject;
        }

        /// <summary>
        /// Repeatedly emits particle at the passed position, using the alignment passed in
        /// </summary>
        /// <param name="pos"></param>
        /// <param name="align"></param>
        public override GameObject Play(Vector3 pos, Quaternion align, int minNum, int maxNum)
        {
            minEmission = minNum;
            maxEmission = maxNum;
            StartCoroutine(DoEmission(pos, align));
            return gameObject;
        }

        /// <summary>
        /// Repeatedly emits the particle at the passed pos, each step emitting a random number of particles
        /// between minNum and maxNum
        /// e.g SparklerManager.Emit("SparkleBlue", new Vector3(10, 10, 10), 3, 5);
        /// </summary>
        /// <param name="pos"></param>
        /// <param name="minNum"></param>
        /// <param name="maxNum"></param>
        public override GameObject Play(Vector3 pos, int minNum, int maxNum)
        {
            minEmission = minNum;
            maxEmission = maxNum;
            return Play(pos);
        }

        IEnumerator DoEmission(Vector3 pos, Quaternion rot)
        {
            activeEmissions++;
            float startTime = Time.time;
            yield return new WaitForSeconds(Random.Range(0f, emissionStepVariance * activeEmissions));
            while (Time.time < startTime + emissionTime)
            {
                if (debugThis) Debug.Log("Sparkler Looper agent " + name + " emission step at " + pos, this);
                transform.position = pos;
                transform.rotation = rot;
                foreach (ParticleSystem p in ps)
                {
                    int num = Random.Range(minEmission, maxEmission + 1);
                    p.Emit(num);
                }
                yield return new WaitForSeconds(emissionStep + Random.Range(-emissionStepVariance, emissionStepVariance));
            }
            activeEmissions--;
        }

        public override GameObject Stop()
        {
            StopAllCoroutines();
            activeEmissions = 0;
            return base.Stop();
        }
    }
}
