// Stand-in for the Unity engine's services and built-in components that the project calls: Time,
// Debug, Physics and colliders, renderers and materials, LineRenderer, ParticleSystem, Animator,
// AudioSource, PlayerPrefs (kept in memory), Application, scenes, UI, EventSystem, navigation and
// Analytics. Nothing is drawn or heard: each keeps what it was asked to do for a caller to read.
using System;
using System.Collections.Generic;
using System.Linq;
using StandIn;
using UnityEngine.Events;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public static class Debug
    {
        /// <summary>
        /// The context object is ignored here; Unity uses it to select the object from the editor's
        /// console.
        /// </summary>
        public static void Log(object message) => Console.WriteLine(message);
        public static void Log(object message, Object context) => Log(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogWarning(object message, Object context) => LogWarning(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
        public static void LogError(object message, Object context) => LogError(message);
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
    }

    public static class Physics
    {
        /// <summary>
        /// The nearest enabled collider of an active object along the ray; a collider that holds
        /// the origin is not hit.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            direction = direction.normalized;
            foreach (Collider collider in Host.Live<Collider>().Where(c => c.enabled))
            {
                float distance = collider.Hit(origin, direction);
                if (distance >= 0 && distance <= maxDistance && (hitInfo.collider is null || distance < hitInfo.distance))
                {
                    hitInfo = new RaycastHit { collider = collider, point = origin + direction * distance, distance = distance };
                }
            }
            return !(hitInfo.collider is null);
        }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;

        /// <summary>
        /// Only box and sphere colliders override this, so capsule, mesh and character controller
        /// colliders are never hit in this stub, unlike Unity, which hits all of them.
        /// </summary>
        internal virtual float Hit(Vector3 origin, Vector3 direction) => -1;
    }

    /// <summary>
    /// Axis-aligned: the object's rotation and scale are not applied.
    /// </summary>
    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        internal override float Hit(Vector3 origin, Vector3 direction)
        {
            float[] o = { origin.x, origin.y, origin.z }, d = { direction.x, direction.y, direction.z };
            Vector3 middle = transform.position + center;
            float[] c = { middle.x, middle.y, middle.z }, half = { size.x / 2, size.y / 2, size.z / 2 };
            float near = float.MinValue, far = float.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                float low = c[i] - half[i] - o[i], high = c[i] + half[i] - o[i];
                if (Math.Abs(d[i]) < 1e-9f)
                {
                    if (low > 0 || high < 0)
                    {
                        return -1;
                    }
                    continue;
                }
                near = Math.Max(near, Math.Min(low / d[i], high / d[i]));
                far = Math.Min(far, Math.Max(low / d[i], high / d[i]));
            }
            return near <= far && near > 0 ? near : -1;
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;

        internal override float Hit(Vector3 origin, Vector3 direction)
        {
            Vector3 offset = origin - (transform.position + center);
            float b = Vector3.Dot(offset, direction), c = Vector3.Dot(offset, offset) - radius * radius;
            float discriminant = b * b - c;
            return c <= 0 || b > 0 || discriminant < 0 ? -1 : -b - (float)Math.Sqrt(discriminant);
        }
    }

    public class CapsuleCollider : Collider
    {
    }

    public class MeshCollider : Collider
    {
    }

    public class CharacterController : Collider
    {
    }

    public class Rigidbody : Component
    {
    }

    public class Material
    {
        readonly Dictionary<string, Color> colours = new Dictionary<string, Color>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public Material()
        {
        }

        public Material(Material source)
        {
            colours = new Dictionary<string, Color>(source.colours);
            floats = new Dictionary<string, float>(source.floats);
        }

        public void SetColor(string name, Color value) => colours[name] = value;
        public Color GetColor(string name) => colours.TryGetValue(name, out Color value) ? value : default;
        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out float value) ? value : 0;
    }

    public class Renderer : Component
    {
        /// <summary>
        /// This renderer's own material: a copied renderer gets a copy of it.
        /// </summary>
        public Material material { get; set; } = new Material();
        public bool enabled { get; set; } = true;
    }

    public class LineRenderer : Renderer
    {
        Vector3[] positions = new Vector3[0];

        public int positionCount => positions.Length;
        public float startWidth { get; private set; }
        public float endWidth { get; private set; }
        public Color startColor { get; private set; }
        public Color endColor { get; private set; }

        public void SetVertexCount(int count) => Array.Resize(ref positions, count);
        public void SetPosition(int index, Vector3 position) => positions[index] = position;
        public Vector3 GetPosition(int index) => positions[index];

        public void SetWidth(float start, float end)
        {
            startWidth = start;
            endWidth = end;
        }

        public void SetColors(Color start, Color end)
        {
            startColor = start;
            endColor = end;
        }
    }

    /// <summary>
    /// Counts the particles emitted; it plays from the start, as Unity's play on awake does.
    /// </summary>
    public class ParticleSystem : Component
    {
        public int particleCount { get; private set; }
        public bool isPlaying { get; private set; } = true;
        public bool isStopped => !isPlaying;

        /// <summary>
        /// Particles never expire here, so the count only grows and Stop does not clear it, unlike
        /// Unity, where particleCount falls as particles reach the end of their lifetime.
        /// </summary>
        public void Emit(int count) => particleCount += count;
        public void Stop() => isPlaying = false;
    }

    /// <summary>
    /// Keeps its parameters; playedState and triggers tell a caller what it was asked to play.
    /// </summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly Dictionary<int, float> layerWeights = new Dictionary<int, float>();
        public readonly List<string> triggers = new List<string>();

        public string playedState { get; private set; }

        public void SetLayerWeight(int layerIndex, float weight) => layerWeights[layerIndex] = weight;
        public float GetLayerWeight(int layerIndex) => layerWeights.TryGetValue(layerIndex, out float weight) ? weight : 0;
        public float GetFloat(string name) => floats.TryGetValue(name, out float value) ? value : 0;
        public void SetFloat(string name, float value) => floats[name] = value;
        /// <summary>
        /// A missing parameter gives false silently here; Unity also returns false but logs a
        /// warning that the parameter does not exist.
        /// </summary>
        public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;
        public void SetBool(string name, bool value) => bools[name] = value;
        /// <summary>
        /// Triggers are kept in the list and never consumed, unlike Unity, where a trigger resets
        /// once a transition uses it.
        /// </summary>
        public void SetTrigger(string name) => triggers.Add(name);
        public void Play(string stateName) => playedState = stateName;

        /// <summary>
        /// Moves the value toward target, by deltaTime / dampTime of the way.
        /// </summary>
        public void SetFloat(string name, float value, float dampTime, float deltaTime)
        {
            floats[name] = dampTime > 0 ? Mathf.Lerp(GetFloat(name), value, deltaTime / dampTime) : value;
        }
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }

        /// <summary>
        /// Once played, a source stays playing, unlike Unity, where a non-looping source stops when
        /// its clip ends; this stub has no Stop.
        /// </summary>
        public void Play() => isPlaying = true;
    }

    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => ints.TryGetValue(key, out int value) ? value : defaultValue;
        public static void SetInt(string key, int value) => ints[key] = value;
    }

    public static class Application
    {
        /// <summary>
        /// Host.Reset makes a new folder for it; an example or a test may point it elsewhere.
        /// </summary>
        public static string persistentDataPath { get; set; }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal Scene(string name, int buildIndex)
        {
            this.name = name;
            this.buildIndex = buildIndex;
        }

        public string name { get; }
        public int buildIndex { get; }
    }

    public enum LoadSceneMode
    {
        Single
    }

    /// <summary>
    /// A load takes effect at the end of the frame; the build settings are Host.scenes.
    /// </summary>
    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static int sceneCountInBuildSettings => Host.scenes.Count;
        public static Scene GetActiveScene() => Host.activeScene;
        public static void LoadScene(int sceneBuildIndex) => Host.pendingScene = sceneBuildIndex;
        public static void LoadScene(string sceneName) => LoadScene(Host.scenes.FindIndex(s => s.name == sceneName));

        internal static void Loaded(Scene scene)
        {
            foreach (UnityAction<Scene, LoadSceneMode> handler in sceneLoaded?.GetInvocationList() ?? new Delegate[0])
            {
                Host.Call(() => handler(scene, LoadSceneMode.Single));
            }
        }

        internal static void Clear() => sceneLoaded = null;
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text { get; set; } = "";
    }

    public class Image : Behaviour
    {
        public Color color { get; set; } = new Color(1, 1, 1);
    }

    public class Button : Behaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class CanvasGroup : Behaviour
    {
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; private set; }

        public GameObject currentSelectedGameObject { get; private set; }

        public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;

        void OnEnable() => current = this;

        void OnDisable()
        {
            if (current == this)
            {
                current = null;
            }
        }
    }
}

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
    }

    public struct NavMeshHit
    {
    }
}

namespace UnityEngine.Analytics
{
    /// <summary>
    /// Stand-in for Unity's analytics service: writes each event to the console and keeps the
    /// last one.
    /// </summary>
    public static class Analytics
    {
        public static string lastEventName { get; private set; }
        public static IDictionary<string, object> lastEventData { get; private set; }

        /// <summary>
        /// Returns nothing here, unlike Unity's CustomEvent, which returns an AnalyticsResult.
        /// </summary>
        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            lastEventName = customEventName;
            lastEventData = eventData;
            Console.WriteLine("Analytics: " + customEventName + " {" + string.Join(", ", eventData.Select(p => p.Key + ": " + p.Value)) + "}");
        }

        internal static void Clear()
        {
            lastEventName = null;
            lastEventData = null;
        }
    }
}
