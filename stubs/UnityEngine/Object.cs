// Stand-in for the Unity engine, not Unity's code: objects, the hierarchy and components, with
// only the members that src/ and example/ call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        /// <summary>
        /// As in Unity, a destroyed object compares equal to null.
        /// </summary>
        public static bool operator ==(Object a, Object b)
        {
            return IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return Clone(original, parent, null);
        }

        /// <summary>
        /// The rotation argument is ignored in this stub, unlike Unity, which gives the copy that
        /// rotation; only the position is applied.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return Clone(original, parent, position);
        }

        /// <summary>
        /// Takes effect at the end of the frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            Engine.destroyQueue.Add(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            go.MoveToScene(SceneManager.DontDestroyScene);
        }

        /// <summary>
        /// Active objects of loaded scenes only, in the order they were made.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.objects.Where(go => go.Live && go.activeInHierarchy).SelectMany(go => go.components.OfType<T>()).ToArray();
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Copies the original's whole hierarchy; references into it point into the copy.
        /// </summary>
        static T Clone<T>(T original, Transform parent, Vector3? position) where T : Object
        {
            GameObject root = original as GameObject ?? ((Component)(Object)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(root, map);
            copy.name = root.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component from && !(from is Transform))
                {
                    CopyFields(from, (Component)pair.Value, map);
                }
            }
            copy.transform.SetParent(parent);
            if (position.HasValue)
            {
                copy.transform.position = position.Value;
            }
            copy.MoveToScene(parent != null ? parent.gameObject.scene : SceneManager.building);
            if (copy.Live && copy.activeInHierarchy)
            {
                Engine.Activate(copy);
            }
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject from, Dictionary<Object, Object> map)
        {
            GameObject to = new GameObject(from.name);
            to.activeSelf = from.activeSelf;
            to.transform.position = from.transform.position;
            to.transform.localScale = from.transform.localScale;
            map[from] = to;
            map[from.transform] = to.transform;
            foreach (Component component in from.components.Where(c => !(c is Transform)))
            {
                Component made = (Component)Activator.CreateInstance(component.GetType(), true);
                made.gameObject = to;
                to.components.Add(made);
                map[component] = made;
            }
            foreach (Transform child in from.transform.children)
            {
                CopyTree(child.gameObject, map).transform.SetParent(to.transform);
            }
            return to;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type type = from.GetType(); type != typeof(MonoBehaviour) && type != typeof(Component); type = type.BaseType)
            {
                // This stub copies every instance field, private and unserialized ones included,
                // down to MonoBehaviour. Unity's Instantiate copies only serialized fields, so a
                // field that is neither public nor marked SerializeField keeps its copied value
                // here but would start at its default in Unity.
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = field.GetValue(from);
                    if (value is Object reference && map.TryGetValue(reference, out Object mapped))
                    {
                        value = mapped;
                    }
                    field.SetValue(to, value);
                }
            }
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        /// <summary>
        /// The scene the object belongs to; null for assets such as prefabs, which get no messages.
        /// </summary>
        internal string scene;

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            scene = SceneManager.building;
            Engine.objects.Add(this);
        }

        public Transform transform { get; }

        public bool activeSelf { get; internal set; } = true;

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        internal bool Live
        {
            get { return !destroyed && scene != null && SceneManager.IsLoaded(scene); }
        }

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            activeSelf = value;
            if (!Live || was == activeInHierarchy)
            {
                return;
            }
            if (value)
            {
                Engine.Activate(this);
            }
            else
            {
                Engine.Deactivate(this);
            }
        }

        /// <summary>
        /// On a live, active object the new behaviour wakes at once.
        /// </summary>
        public T AddComponent<T>() where T : Component
        {
            T component = (T)Activator.CreateInstance(typeof(T), true);
            component.gameObject = this;
            components.Add(component);
            if (Live && activeInHierarchy)
            {
                Engine.Activate(this);
            }
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        internal void MoveToScene(string sceneName)
        {
            scene = sceneName;
            foreach (Transform child in transform.children)
            {
                child.gameObject.MoveToScene(sceneName);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    /// <summary>
    /// Positions are world positions: a parent does not move its children.
    /// </summary>
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 position { get; set; }

        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent { get; private set; }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }

        /// <summary>
        /// This stub matches only a direct child's exact name. Unity's Transform.Find also accepts
        /// a slash-separated path to reach deeper descendants, which gives null here.
        /// </summary>
        public Transform Find(string childName)
        {
            return children.FirstOrDefault(child => child.name == childName);
        }

        public void Translate(Vector3 translation)
        {
            position += translation;
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, enabledState, started;

        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add((this, methodName, Time.time + time));
        }
    }

    public class ScriptableObject : Object
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
        public int order { get; set; }
    }
}
