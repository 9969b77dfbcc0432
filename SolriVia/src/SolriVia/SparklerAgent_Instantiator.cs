using UnityEngine;

/// <summary>
/// Extends the Sparkler agent to instantiate an array of prefabs instead of playing particle, or one of those prefabs and then pllying any others who may exist locally
/// </summary>
///
namespace SolriVia
{
    public class SparklerAgent_Instantiator : SparklerAgent
    {
        [Header("Instantiator Settings")]
        public GameObject[] prefabs;

        /// <summary>
        /// Agents will be found in the scene by its game object name
        /// </summary>
        public override void Start()
        {
            transform.position = Vector3.down * 1000;
        }

        /// <summary>
        /// Instantiates a random prefab at the passed pos.
        /// e.g SparklerManager.Emit("SparkleBlue", new Vector3(10, 10, 10));
        /// </summary>
        /// <param name="pos"></param>
        public override GameObject Play(Vector3 pos)
        {
            transform.position = pos;

            return Instantiate(prefabs[Random.Range(0, prefabs.Length)], transform.position, transform.rotation);
        }

        /// <summary>
        /// Instantiates a random number of random prefabs at the passed pos, picked from
        /// the range minNum to maxNum
        /// e.g SparklerManager.Emit("SparkleBlue", new Vector3(10, 10, 10), 3, 5);
        /// </summary>
        /// <param name="pos"></param>
        /// <param name="minNum"></param>
        /// <param name="maxNum"></param>
        public override GameObject Play(Vector3 pos, int minNum, int maxNum)
        {
            int num = Random.Range(minNum, maxNum + 1);
            for (int i = 1; i < num; i++)
            {
                Play(pos);
            }

            return Play(pos);
        }
    }
}
