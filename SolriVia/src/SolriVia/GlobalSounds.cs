using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the scene's sounds by name from anywhere, each an AudioSource on a child named after it.
/// </summary>
namespace SolriVia
{
    public class GlobalSounds : MonoBehaviour
    {

        static readonly Dictionary<string, AudioSource> sounds = new Dictionary<string, AudioSource>();

        void Start()
        {
            foreach (AudioSource sound in GetComponentsInChildren<AudioSource>())
            {
                if (sounds.ContainsKey(sound.name)) Debug.LogError("There are multiple global sounds called " + sound.name + ". Only the first one will be used.", sound);
                else sounds.Add(sound.name, sound);
            }
        }

        void OnDestroy()
        {
            sounds.Clear();
        }

        /// <summary>
        /// Plays the named sound. If the scene has no sound of that name, it warns you.
        /// e.g GlobalSounds.PlayGlobal("Pop");
        /// </summary>
        /// <param name="sound"></param>
        public static void PlayGlobal(string sound)
        {
            if (sounds.ContainsKey(sound) && sounds[sound] != null)
            {
                sounds[sound].Play();
            }
            else
            {
                Debug.LogWarning("No global sound " + sound + " found in scene.");
            }
        }
    }
}
