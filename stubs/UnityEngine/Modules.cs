// Stand-in for the Unity engine, not Unity's code: events, scenes, UI and TextMeshPro, with only
// the members that src/ and example/ call.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase<TAction> where TAction : Delegate
    {
        readonly List<TAction> calls = new List<TAction>();

        public void AddListener(TAction call)
        {
            calls.Add(call);
        }

        public void RemoveListener(TAction call)
        {
            calls.Remove(call);
        }

        public void RemoveAllListeners()
        {
            calls.Clear();
        }

        /// <summary>
        /// A copy, so that listeners added or removed while the event runs take effect next time.
        /// </summary>
        protected TAction[] Calls
        {
            get { return calls.ToArray(); }
        }
    }

    public class UnityEvent : UnityEventBase<UnityAction>
    {
        public void Invoke()
        {
            foreach (UnityAction call in Calls)
            {
                call();
            }
        }
    }

    public class UnityEvent<T0> : UnityEventBase<UnityAction<T0>>
    {
        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in Calls)
            {
                call(arg0);
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public struct Scene
    {
        public bool isLoaded { get; internal set; }
    }

    /// <summary>
    /// The host registers a builder for each scene name. A scene is built at the start of the next
    /// frame; what its builder makes belongs to it and gets its messages once the builder returns.
    /// </summary>
    public static class SceneManager
    {
        internal const string DontDestroyScene = "DontDestroyOnLoad";

        /// <summary>
        /// The scene whose builder is running, else null: what is made then is an asset.
        /// </summary>
        internal static string building;

        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly HashSet<string> loaded = new HashSet<string>();
        static readonly List<(string name, LoadSceneMode mode)> pending = new List<(string, LoadSceneMode)>();

        public static void AddSceneBuilder(string sceneName, Action build)
        {
            builders[sceneName] = build;
        }

        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            pending.Add((sceneName, mode));
        }

        public static Scene GetSceneByName(string sceneName)
        {
            return new Scene { isLoaded = loaded.Contains(sceneName) };
        }

        /// <summary>
        /// Destroys the scene's objects at the end of the frame; a scene not loaded throws, as in
        /// Unity.
        /// </summary>
        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            if (!loaded.Remove(sceneName))
            {
                throw new ArgumentException("Scene to unload is invalid");
            }
            foreach (GameObject go in Engine.objects.Where(o => o.scene == sceneName))
            {
                Object.Destroy(go);
            }
            return new AsyncOperation();
        }

        internal static bool IsLoaded(string sceneName)
        {
            return sceneName == DontDestroyScene || loaded.Contains(sceneName);
        }

        internal static void LoadPending()
        {
            foreach ((string name, LoadSceneMode mode) in pending.ToList())
            {
                pending.RemoveAt(0);
                if (mode == LoadSceneMode.Single)
                {
                    foreach (string other in loaded.ToList())
                    {
                        UnloadSceneAsync(other);
                    }
                }
                building = name;
                try
                {
                    builders[name]();
                }
                finally
                {
                    building = null;
                }
                loaded.Add(name);
                foreach (GameObject root in Engine.objects.Where(o => o.scene == name && o.transform.parent == null && o.activeSelf).ToList())
                {
                    Engine.Activate(root);
                }
            }
        }

        internal static void Reset()
        {
            builders.Clear();
            loaded.Clear();
            pending.Clear();
            building = null;
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    /// <summary>
    /// value stays inside [0, maxValue].
    /// </summary>
    public class Slider : Component
    {
        float current, max = 1;

        public float maxValue
        {
            get { return max; }
            set { max = value; this.value = current; }
        }

        public float value
        {
            get { return current; }
            set { current = Mathf.Clamp(value, 0, max); }
        }

        public float normalizedValue
        {
            get { return max == 0 ? 0 : current / max; }
        }
    }

    public class Button : Component
    {
        public UnityEngine.Events.UnityEvent onClick = new UnityEngine.Events.UnityEvent();
        public bool interactable = true;
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : Component
    {
        public string text;
        public Color color = Color.white;
    }
}
