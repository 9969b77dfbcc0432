using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Manages all the SparklerAgents in a scene, stuffing them in a dictionary for quick access using simple string commands from elsewhere in sparkler-friendly code.
/// </summary>
namespace SolriVia
{
    public class SparklerManager : MonoBehaviour
    {

        static readonly Dictionary<string, SparklerAgent> agents = new Dictionary<string, SparklerAgent>();

        void Reset()
        {
            transform.position = Vector3.down * 100;
        }

        void Start()
        {
            SparklerAgent[] agts = GetComponentsInChildren<SparklerAgent>();
            foreach (SparklerAgent agent in agts)
            {
                if (agents.ContainsKey(agent.name)) Debug.LogError("There are multiple Sparkler agents called " + agent.name + ". Only the first one will be used.", agent);
                else agents.Add(agent.name, agent);
            }
        }

        void OnDestroy()
        {
            agents.Clear();
        }

        /// <summary>
        /// Emits from the named agent at the passed position. The named agent can't be found, it will fail silenty and warn you.
        /// </summary>
        /// <param name="agent"></param>
        /// <param name="pos"></param>
        public static GameObject Emit(string agent, Vector3 pos)
        {
            if (agents.ContainsKey(agent) && agents[agent] != null)
            {
                return agents[agent].Play(pos);
            }
            else
            {
                Debug.LogWarning("No Sparkler agent " + agent + " found in scene.");
                return null;
            }
        }

        /// <summary>
        /// Emits from the named agent at the passed position, facing the passed direction. The named agent can't be found, it will fail silenty and warn you.
        /// </summary>
        /// <param name="agent"></param>
        /// <param name="pos"></param>
        /// <param name="up"></param>
        public static GameObject Emit(string agent, Vector3 pos, Vector3 up)
        {
            if (agents.ContainsKey(agent) && agents[agent] != null)
            {
                return agents[agent].Play(pos, up);
            }
            else
            {
                Debug.LogWarning("No Sparkler agent " + agent + " found in scene.");
                return null;
            }
        }

        /// <summary>
        /// Emits from the named agent at the passed position but using the passed alignment. The named agent can't be found, it will fail silenty and warn you.
        /// </summary>
        /// <param name="agent"></param>
        /// <param name="pos"></param>
        /// <param name="align"></param>
        public static GameObject Emit(string agent, Vector3 pos, Quaternion align)
        {
            if (agents.ContainsKey(agent) && agents[agent] != null)
            {
                return agents[agent].Play(pos, align);
            }
            else
            {
                Debug.LogWarning("No Sparkler agent " + agent + " found in scene.");
                return null;
            }
        }

        public static GameObject Emit(string agent, Vector3 pos, int emitNum)
        {
            return Emit(agent, pos, emitNum, emitNum);
        }

        /// <summary>
        /// Emits from the named agent at the passed position. The named agent can't be found, it will fail silenty and warn you.
        /// </summary>
        /// <param name="agent"></param>
        /// <param name="pos"></param>
        public static GameObject Emit(string agent, Vector3 pos, int minEmission, int maxEmission)
        {
            if (agents.ContainsKey(agent) && agents[agent] != null)
            {
                return agents[agent].Play(pos, minEmission, maxEmission);
            }
            else
            {
                Debug.LogWarning("No Sparkler agent " + agent + " found in scene.");
                return null;
            }
        }

        /// <summary>
        /// Stops the emission from the named agent: you can call this before or after Emit(...). 
        /// If the named agent can't be found, it will fail silenty and warn you.
        /// </summary>
        /// <param name="agent"></param>
        public static GameObject Stop(string agent)
        {
            if (agents.ContainsKey(agent) && agents[agent] != null)
            {
                return agents[agent].Stop();
            }
            else
            {
                Debug.LogWarning("No Sparkler agent " + agent + " found in scene.");
                return null;
            }
        }
    }
}
