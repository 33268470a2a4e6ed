// Stand-in for the Unity engine, not Unity's code: the frame loop that the host steps, messages
// found by reflection, simulated time, input that the host gives, and what has no screen here.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// The player loop. The host calls Step for each frame.
    /// </summary>
    public static class Engine
    {
        public const float FrameTime = 0.02f;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<(MonoBehaviour target, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>
        /// Forgets every object, scene, input and the time, without messages.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject go in objects)
            {
                MarkDestroyed(go);
            }
            objects.Clear();
            destroyQueue.Clear();
            invokes.Clear();
            SceneManager.Reset();
            Time.Reset();
            Input.Reset();
            Random.Reset();
            Application.quitRequested = false;
        }

        /// <summary>
        /// One frame: destroys queued by the host's input between frames, pending scene loads, Start, Update, due Invokes, LateUpdate, then destroys.
        /// </summary>
        public static void Step()
        {
            Time.Advance();
            Input.BeginFrame();
            DestroyQueued();
            SceneManager.LoadPending();
            List<MonoBehaviour> waiting;
            while ((waiting = Running().Where(b => !b.started).ToList()).Count > 0)
            {
                foreach (MonoBehaviour behaviour in waiting.Where(b => b.enabledState && !b.started))
                {
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }
            }
            SendAll("Update");
            foreach (var call in invokes.Where(i => i.time <= Time.time).ToList())
            {
                invokes.Remove(call);
                if (!call.target.destroyed)
                {
                    Send(call.target, call.method);
                }
            }
            SendAll("LateUpdate");
            DestroyQueued();
        }

        /// <summary>
        /// Destroys what was queued, as at the end of a frame.
        /// </summary>
        static void DestroyQueued()
        {
            while (destroyQueue.Count > 0)
            {
                Object target = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                GameObject go = target as GameObject ?? (target as Component)?.gameObject;
                if (go == null)
                {
                    // An asset made at run time, such as a mesh: it only stops being usable.
                    target.destroyed = true;
                }
                else if (!go.destroyed)
                {
                    Deactivate(go);
                    go.transform.SetParent(null);
                    DestroyTree(go);
                }
            }
        }

        /// <summary>
        /// Runs the frames that make up that many seconds, at least one.
        /// </summary>
        public static void Run(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Ceiling(seconds / FrameTime));
            for (int i = 0; i < frames; i++)
            {
                Step();
            }
        }

        static IEnumerable<MonoBehaviour> Running()
        {
            return Object.FindObjectsOfType<MonoBehaviour>().Where(b => b.enabledState);
        }

        static void SendAll(string message)
        {
            foreach (MonoBehaviour behaviour in Running().Where(b => b.started).ToList())
            {
                if (behaviour.gameObject.Live && behaviour.enabledState)
                {
                    Send(behaviour, message);
                }
            }
        }

        /// <summary>
        /// Awake once, then OnEnable, for the object and its active children.
        /// </summary>
        internal static void Activate(GameObject go)
        {
            foreach (MonoBehaviour behaviour in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (!go.activeInHierarchy || go.destroyed)
                {
                    return;
                }
                if (!behaviour.awoken)
                {
                    behaviour.awoken = true;
                    Send(behaviour, "Awake");
                }
                if (!behaviour.enabledState && go.activeInHierarchy)
                {
                    behaviour.enabledState = true;
                    Send(behaviour, "OnEnable");
                }
            }
            foreach (Transform child in go.transform.children.ToList())
            {
                if (child.gameObject.activeSelf)
                {
                    Activate(child.gameObject);
                }
            }
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (MonoBehaviour behaviour in go.components.OfType<MonoBehaviour>().Where(b => b.enabledState).ToList())
            {
                behaviour.enabledState = false;
                Send(behaviour, "OnDisable");
            }
            foreach (Transform child in go.transform.children.ToList())
            {
                Deactivate(child.gameObject);
            }
        }

        static void DestroyTree(GameObject go)
        {
            foreach (MonoBehaviour behaviour in go.components.OfType<MonoBehaviour>().Where(b => b.awoken).ToList())
            {
                Send(behaviour, "OnDestroy");
            }
            foreach (Transform child in go.transform.children.ToList())
            {
                DestroyTree(child.gameObject);
            }
            MarkDestroyed(go);
            objects.Remove(go);
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (Component component in go.components)
            {
                component.destroyed = true;
            }
        }

        /// <summary>
        /// Calls a method without parameters by name, private or public; an exception it throws is
        /// written to stderr and the frame goes on.
        /// </summary>
        static void Send(MonoBehaviour target, string message)
        {
            Type type = target.GetType();
            if (!methods.TryGetValue((type, message), out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes);
                }
                methods[(type, message)] = method;
            }
            try
            {
                method?.Invoke(target, null);
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine(e.InnerException);
            }
        }
    }

    /// <summary>
    /// Simulated time: each frame adds Engine.FrameTime, so runs repeat.
    /// </summary>
    public static class Time
    {
        static double now;

        public static float time
        {
            get { return (float)now; }
        }

        public static float realtimeSinceStartup
        {
            get { return (float)now; }
        }

        internal static void Advance()
        {
            now += Engine.FrameTime;
        }

        internal static void Reset()
        {
            now = 0;
        }
    }

    public enum KeyCode
    {
        None = 0,
        Return = 13,
        Escape = 27,
        Space = 32
    }

    /// <summary>
    /// The host sets the mouse and presses buttons and keys; a press is down for the next frame.
    /// </summary>
    public static class Input
    {
        static readonly HashSet<int> pressedButtons = new HashSet<int>(), downButtons = new HashSet<int>();
        static readonly HashSet<KeyCode> pressedKeys = new HashSet<KeyCode>(), downKeys = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; set; }

        public static bool GetMouseButtonDown(int button)
        {
            return downButtons.Contains(button);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return downKeys.Contains(key);
        }

        public static void PressMouseButton(int button)
        {
            pressedButtons.Add(button);
        }

        public static void PressKey(KeyCode key)
        {
            pressedKeys.Add(key);
        }

        internal static void BeginFrame()
        {
            downButtons.Clear();
            downButtons.UnionWith(pressedButtons);
            pressedButtons.Clear();
            downKeys.Clear();
            downKeys.UnionWith(pressedKeys);
            pressedKeys.Clear();
        }

        internal static void Reset()
        {
            pressedButtons.Clear();
            pressedKeys.Clear();
            BeginFrame();
            mousePosition = default;
        }
    }

    public static class Application
    {
        /// <summary>
        /// Set by Quit; the host reads it and ends.
        /// </summary>
        public static bool quitRequested { get; internal set; }

        public static void OpenURL(string url)
        {
            Console.WriteLine("Application.OpenURL: " + url);
        }

        public static void Quit()
        {
            quitRequested = true;
        }
    }

    public static class Debug
    {
        public static void LogError(object message)
        {
            Console.Error.WriteLine("Error: " + message);
        }
    }
}
