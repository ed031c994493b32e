// Stand-in for the engine's scene objects (UnityEngine): a plain object tree with components,
// no rendering and no assets. Only the members the scripts in src/ call, plus a constructor for the host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }

        /// <summary>A new, independent copy of original and its children, in the scene under parent.</summary>
        public static GameObject Instantiate(GameObject original, Transform parent = null)
        {
            var map = new Dictionary<Object, Object>();
            var copy = original.Copy(map);
            foreach (var (from, to) in map)
            {
                if (from is Component) CopyFields(from, to, map);
            }
            copy.transform.parent = parent;
            return copy;
        }

        // Copies the fields the engine would serialize; references into the copied tree point at
        // the copies, and each event gets its own listener list.
        private static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            for (var type = from.GetType(); type != typeof(Object); type = type.BaseType)
            {
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsDefined(typeof(NonSerializedAttribute))) continue;
                    var value = field.GetValue(from);
                    if (value is Object o && map.TryGetValue(o, out var mapped)) value = mapped;
                    else if (value is UnityEventBase e) value = e.Copy();
                    field.SetValue(to, value);
                }
            }
        }

        /// <summary>Takes a GameObject and its children out of the scene.</summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject go) go.transform.Detach();
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        private bool _active = true;

        public Transform transform { get; }

        /// <summary>A new object at the scene's top level, with a Transform (or the given subtype) and the given components.</summary>
        public GameObject(string name, params Type[] componentTypes)
        {
            this.name = name;
            var transformType = componentTypes.FirstOrDefault(typeof(Transform).IsAssignableFrom) ?? typeof(Transform);
            transform = (Transform)Attach(transformType);
            foreach (var type in componentTypes.Where(t => t != transformType)) Attach(type);
            transform.parent = null;
        }

        private Component Attach(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.owner = this;
            components.Add(component);
            return component;
        }

        internal GameObject Copy(Dictionary<Object, Object> map)
        {
            var copy = new GameObject(name, components.Select(c => c.GetType()).ToArray()) { _active = _active };
            map[this] = copy;
            for (int i = 0; i < components.Count; i++) map[components[i]] = copy.components[i];
            foreach (Transform child in transform) child.gameObject.Copy(map).transform.parent = copy.transform;
            return copy;
        }

        /// <summary>This object, then its children depth first.</summary>
        internal IEnumerable<GameObject> Tree()
        {
            yield return this;
            foreach (Transform child in transform)
            {
                foreach (var go in child.gameObject.Tree()) yield return go;
            }
        }

        public static GameObject Find(string name) => Engine.Scene().FirstOrDefault(go => go.name == name);

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>() => Tree().SelectMany(go => go.components.OfType<T>()).FirstOrDefault();

        public void SetActive(bool value) => _active = value;

        public bool activeSelf => _active;

        public bool activeInHierarchy => _active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject owner;

        public GameObject gameObject => owner;

        public Transform transform => owner.transform;

        public T GetComponent<T>() => owner.GetComponent<T>();

        public T GetComponentInChildren<T>() => owner.GetComponentInChildren<T>();
    }

    public class Behaviour : Component
    {
        [NonSerialized] internal bool started;

        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
    }

    public class Transform : Component, IEnumerable
    {
        /// <summary>The scene's top-level objects, in scene order.</summary>
        internal static readonly List<Transform> roots = new List<Transform>();

        [NonSerialized] private List<Transform> _children = new List<Transform>();
        [NonSerialized] private Transform _parent;

        public Vector3 position { get; set; }

        public Vector3 localScale { get; set; } = new Vector3(1f, 1f, 1f);

        public Transform parent
        {
            get => _parent;
            set
            {
                Detach();
                _parent = value;
                (value?._children ?? roots).Add(this);
            }
        }

        internal void Detach() => (_parent?._children ?? roots).Remove(this);

        public int childCount => _children.Count;

        // Walks a snapshot, so children may be destroyed while it runs.
        public IEnumerator GetEnumerator() => _children.ToArray().GetEnumerator();
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; }
    }

    public class SpriteRenderer : Component
    {
        public Color color { get; set; } = new Color(1f, 1f, 1f);
    }
}
