// The host's part, a stand-in for what the Unity engine does around the scripts; not Unity's API.
// It holds the build settings (for each build index, a scene name and the code that makes the
// scene's objects, as a scene file would), loads scenes, runs frames, sends the messages at Unity's
// times, sends pause and quit, and resets all engine state so that each test starts from nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

namespace StandIn
{
    public static class Host
    {
        public static readonly List<(string name, Action make)> scenes = new List<(string, Action)>();
        /// <summary>
        /// What the project's code threw: logged, and the frame goes on, as in Unity.
        /// </summary>
        public static readonly List<Exception> exceptions = new List<Exception>();

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Action> inputs = new List<Action>();
        static readonly List<(MonoBehaviour owner, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
        static int frame;
        static bool loading;
        static string dataFolder;
        internal static int pendingScene = -1;
        internal static Scene activeScene;

        public static void Reset()
        {
            foreach (GameObject root in objects.Where(g => g.transform.parent is null).ToList())
            {
                DestroyNow(root);
            }
            objects.Clear();
            toDestroy.Clear();
            coroutines.Clear();
            invokes.Clear();
            inputs.Clear();
            scenes.Clear();
            exceptions.Clear();
            frame = 0;
            pendingScene = -1;
            activeScene = default;
            Time.time = 0;
            Time.deltaTime = 0;
            PlayerPrefs.ints.Clear();
            SceneManager.Clear();
            Analytics.Clear();
            SteamManager.Initialized = false;
            CheevoManager.unlocked.Clear();
            if (dataFolder != null && Directory.Exists(dataFolder))
            {
                Directory.Delete(dataFolder, true);
            }
            Application.persistentDataPath = dataFolder = Directory.CreateTempSubdirectory("standin-data-").FullName;
        }

        /// <summary>
        /// Loads the scene of this build index at once, as the player's start does.
        /// </summary>
        public static void Start(int buildIndex)
        {
            SceneManager.LoadScene(buildIndex);
            EndOfFrame();
        }

        /// <summary>
        /// Each frame here sends only Start, input, Update, due Invoke calls and coroutine steps,
        /// with the same deltaTime every time. FixedUpdate and LateUpdate are never sent, unlike
        /// Unity, which sends LateUpdate each frame after Update and FixedUpdate on its own fixed
        /// timestep.
        /// </summary>
        public static void Frames(int count, float deltaTime = 0.02f)
        {
            for (int i = 0; i < count; i++)
            {
                frame++;
                Time.deltaTime = deltaTime;
                Time.time += deltaTime;
                foreach (MonoBehaviour behaviour in Live<MonoBehaviour>().Where(b => !b.started).ToList())
                {
                    if (behaviour.onEnabled && !behaviour.started)
                    {
                        behaviour.started = true;
                        Send(behaviour, "Start");
                    }
                }
                foreach (Action input in inputs.ToList())
                {
                    inputs.Remove(input);
                    Call(input);
                }
                foreach (MonoBehaviour behaviour in Live<MonoBehaviour>().Where(b => b.started).ToList())
                {
                    if (behaviour.onEnabled)
                    {
                        Send(behaviour, "Update");
                    }
                }
                foreach (var call in invokes.Where(c => c.time <= Time.time).ToList())
                {
                    invokes.Remove(call);
                    if (call.owner)
                    {
                        Send(call.owner, call.method);
                    }
                }
                foreach (Coroutine routine in coroutines.Where(c => c.frame < frame && c.resumeAt <= Time.time).ToList())
                {
                    if (coroutines.Contains(routine))
                    {
                        Step(routine);
                    }
                }
                EndOfFrame();
            }
        }

        /// <summary>
        /// Runs an input event, such as a tap (SendMessage "OnMouseDown") or a button's click, in
        /// the next frame before Update, where Unity delivers input.
        /// </summary>
        public static void Input(Action action) => inputs.Add(action);

        public static void Pause(bool paused) => SendAll("OnApplicationPause", paused);

        public static void Quit() => SendAll("OnApplicationQuit");

        static void SendAll(string message, params object[] args)
        {
            foreach (MonoBehaviour behaviour in Live<MonoBehaviour>().Where(b => b.onEnabled).ToList())
            {
                Send(behaviour, message, args);
            }
        }

        internal static IEnumerable<T> Live<T>() => objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>());

        internal static T Find<T>(bool includeInactive) where T : Object
        {
            return objects.Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().FirstOrDefault();
        }

        internal static void Register(GameObject gameObject) => objects.Add(gameObject);

        /// <summary>
        /// Sends a message by name, private or public, the most derived one; what it throws is logged.
        /// </summary>
        internal static void Send(MonoBehaviour target, string message, params object[] args)
        {
            Type[] types = args.Select(a => a.GetType()).ToArray();
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                MethodInfo method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, types, null);
                if (method != null)
                {
                    Call(() => method.Invoke(target, args));
                    return;
                }
            }
        }

        internal static void Call(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Exception thrown = e is TargetInvocationException ? e.InnerException : e;
                exceptions.Add(thrown);
                Console.WriteLine("Exception: " + thrown);
            }
        }

        /// <summary>
        /// Brings a behaviour's Awake, OnEnable and OnDisable up to date with its object's state.
        /// While a scene is being made, they wait until it is whole.
        /// </summary>
        internal static void Sync(MonoBehaviour behaviour)
        {
            if (loading || behaviour.destroyed)
            {
                return;
            }
            if (behaviour.gameObject.activeInHierarchy && !behaviour.awoken)
            {
                behaviour.awoken = true;
                Send(behaviour, "Awake");
            }
            bool on = behaviour.awoken && behaviour.gameObject.activeInHierarchy && behaviour.enabled && !behaviour.destroyed;
            if (on != behaviour.onEnabled)
            {
                behaviour.onEnabled = on;
                Send(behaviour, on ? "OnEnable" : "OnDisable");
            }
        }

        internal static void Sync(GameObject root)
        {
            foreach (MonoBehaviour behaviour in root.Hierarchy().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList())
            {
                Sync(behaviour);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine started = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(started);
            Step(started);
            return started;
        }

        internal static void StopCoroutines(Predicate<Coroutine> match) => coroutines.RemoveAll(match);

        /// <summary>
        /// Runs a coroutine to its next yield: null resumes next frame, WaitForSeconds once that
        /// much time has passed. It ends with its owner or when the owner's object is inactive.
        /// </summary>
        static void Step(Coroutine routine)
        {
            routine.frame = frame;
            bool more = false;
            if (routine.owner && routine.owner.gameObject.activeInHierarchy)
            {
                Call(() => more = routine.routine.MoveNext());
            }
            if (!more)
            {
                coroutines.Remove(routine);
                return;
            }
            // A yield of anything other than WaitForSeconds, including a nested IEnumerator or
            // another Coroutine, resumes on the next frame in this stub. Unity waits until a
            // nested coroutine has finished.
            routine.resumeAt = routine.routine.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
        }

        internal static void Invoke(MonoBehaviour owner, string method, float delay) => invokes.Add((owner, method, Time.time + delay));

        internal static void Destroy(Object target)
        {
            if (target && !toDestroy.Contains(target))
            {
                toDestroy.Add(target);
            }
        }

        static void DestroyNow(Object target)
        {
            if (target.destroyed)
            {
                return;
            }
            GameObject gameObject = target as GameObject;
            List<GameObject> gameObjects = gameObject ? gameObject.Hierarchy().ToList() : new List<GameObject>();
            List<Component> components = gameObject ? gameObjects.SelectMany(g => g.components).ToList() : new List<Component> { (Component)target };
            List<MonoBehaviour> behaviours = components.OfType<MonoBehaviour>().ToList();
            foreach (MonoBehaviour behaviour in behaviours.Where(b => b.onEnabled))
            {
                behaviour.onEnabled = false;
                Send(behaviour, "OnDisable");
            }
            foreach (MonoBehaviour behaviour in behaviours.Where(b => b.awoken))
            {
                Send(behaviour, "OnDestroy");
            }
            foreach (Component component in components)
            {
                component.destroyed = true;
                component.gameObject.components.Remove(component);
            }
            foreach (GameObject each in gameObjects)
            {
                each.destroyed = true;
                objects.Remove(each);
            }
            if (gameObject)
            {
                gameObject.transform.parent?.children.Remove(gameObject.transform);
            }
        }

        static void EndOfFrame()
        {
            while (toDestroy.Count > 0)
            {
                Object target = toDestroy[0];
                toDestroy.RemoveAt(0);
                DestroyNow(target);
            }
            if (pendingScene >= 0)
            {
                Load();
            }
        }

        /// <summary>
        /// Destroys every object not kept by DontDestroyOnLoad, makes the new scene, runs its
        /// Awake and OnEnable, then sceneLoaded; Start comes before the first Update.
        /// </summary>
        static void Load()
        {
            int index = pendingScene;
            pendingScene = -1;
            foreach (GameObject root in objects.Where(g => g.transform.parent is null && !g.persistent).ToList())
            {
                DestroyNow(root);
            }
            activeScene = new Scene(scenes[index].name, index);
            int first = objects.Count;
            loading = true;
            try
            {
                scenes[index].make();
            }
            finally
            {
                loading = false;
            }
            foreach (GameObject root in objects.Skip(first).Where(g => g.transform.parent is null).ToList())
            {
                Sync(root);
            }
            SceneManager.Loaded(activeScene);
        }

        /// <summary>
        /// Copies an object with its children and components: fields are copied, references into
        /// the copied hierarchy point at the copies, and each copy gets its own material.
        /// </summary>
        internal static T Instantiate<T>(T original, Vector3? position, Quaternion? rotation) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
            GameObject copy = Copy(source, null, copies);
            copy.name = source.name + "(Clone)";
            copy.transform.position = position ?? source.transform.position;
            copy.transform.rotation = rotation ?? source.transform.rotation;
            foreach (var pair in copies.Where(p => p.Key is Component && !(p.Key is Transform)).ToList())
            {
                for (Type type = pair.Key.GetType(); type != typeof(MonoBehaviour) && type != typeof(Behaviour) && type != typeof(Component); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object value = field.GetValue(pair.Key);
                        // Every instance field is copied here, private and non-serialized ones
                        // too, and a Material field gets a new Material. Unity copies only
                        // serialized fields, leaving the others at their initial values, and a
                        // copied material field refers to the same material.
                        field.SetValue(pair.Value, value is Material material ? new Material(material) : value is Object o && copies.TryGetValue(o, out Object mapped) ? mapped : value);
                    }
                }
                if (pair.Key is Behaviour behaviour)
                {
                    ((Behaviour)pair.Value).isEnabled = behaviour.isEnabled;
                }
            }
            Sync(copy);
            return (T)copies[original];
        }

        static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> copies)
        {
            GameObject copy = new GameObject(source.name) { active = source.active };
            copies[source] = copy;
            copies[source.transform] = copy.transform;
            copy.transform.SetParent(parent);
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component component in source.components.Where(c => !(c is Transform)))
            {
                copies[component] = copy.Attach((Component)Activator.CreateInstance(component.GetType()));
            }
            foreach (Transform child in source.transform.children.ToList())
            {
                Copy(child.gameObject, copy.transform, copies);
            }
            return copy;
        }
    }
}
