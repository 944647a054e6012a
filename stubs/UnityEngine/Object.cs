// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component,
// Transform, MonoBehaviour, ScriptableObject): scene objects, their hierarchy and the script
// lifecycle as Unity runs it. Host.cs is the player loop that drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public string name { get; set; }

        static bool Alive(Object o) => o is not null && !o.destroyed;

        public static implicit operator bool(Object o) => Alive(o);
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (!Alive(a) && !Alive(b));
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static GameObject Instantiate(GameObject original) => Instantiate(original, Vector3.zero, Quaternion.identity, null, false);

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent) =>
            Instantiate(original, position, rotation, parent, true);

        static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent, bool placed)
        {
            var map = new Dictionary<Object, Object>();
            var clone = Clone(original, map);
            foreach (var pair in map)
                if (pair.Value is Component c && c is not Transform)
                    Remap(c, map);
            clone.transform.Attach(parent);
            if (placed)
                clone.transform.position = position;
            clone.Refresh(false);
            return clone;
        }

        static GameObject Clone(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name) { layer = source.layer, activeSelf = source.activeSelf };
            var t = (RectTransform)go.transform;
            var st = (RectTransform)source.transform;
            t.localPosition = st.localPosition;
            t.localScale = st.localScale;
            t.anchoredPosition = st.anchoredPosition;
            map[source] = go;
            map[st] = t;
            foreach (var c in source.components.Where(c => c is not Transform))
            {
                var copy = (Component)c.MemberwiseClone();
                if (copy is Behaviour b)
                    b.awoken = b.started = false;
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (var child in source.transform.children)
                Clone(child.gameObject, map).transform.Attach(t);
            return go;
        }

        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            for (var type = c.GetType(); type != typeof(Object); type = type.BaseType)
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var value = f.GetValue(c);
                    if (value is Object o && map.TryGetValue(o, out var mapped))
                        f.SetValue(c, mapped);
                    else if (value is Events.UnityEvent unityEvent)
                        f.SetValue(c, unityEvent.Clone(map));
                    else if (value is IList list && (f.FieldType.IsArray || f.FieldType.IsGenericType))
                    {
                        var copy = f.FieldType.IsArray ? (IList)((Array)list).Clone() : (IList)Activator.CreateInstance(f.FieldType, list);
                        for (var i = 0; i < copy.Count; i++)
                            if (copy[i] is Object e && map.TryGetValue(e, out var m))
                                copy[i] = m;
                        f.SetValue(c, copy);
                    }
                }
        }

        /// <summary>
        /// Destruction happens at once here, unlike Unity, which finishes it after the current
        /// frame's updates. No OnDestroy message is sent for either a GameObject or a component,
        /// unlike Unity, which sends it.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (!obj)
                return;
            if (obj is GameObject go)
            {
                var wasActive = go.activeInHierarchy;
                go.transform.Attach(null);
                go.destroyed = true;
                go.Refresh(wasActive);
                foreach (var child in go.transform.children.ToArray())
                    Destroy(child.gameObject);
                foreach (var c in go.components)
                    c.destroyed = true;
                GameObject.all.Remove(go);
            }
            else if (obj is Component c)
            {
                if (c is Behaviour b && b.awoken && b.enabled && c.gameObject.activeInHierarchy)
                    Host.Send(b, "OnDisable");
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
            else
                obj.destroyed = true;
        }

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object =>
            GameObject.Active().SelectMany(g => g.components).OfType<T>().ToArray();

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? ((Component)target).gameObject;
            go.transform.root.gameObject.kept = true;
        }

        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name;
    }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;

        public int layer;
        public bool activeSelf { get; internal set; } = true;
        public Transform transform { get; }
        public GameObject gameObject => this;

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            // Every object gets a RectTransform here, unlike Unity, which gives a plain Transform
            // to objects outside UI.
            transform = new RectTransform { gameObject = this, name = name };
            components.Add(transform);
            all.Add(this);
        }

        public bool activeInHierarchy => !destroyed && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        internal static IEnumerable<GameObject> Active() => all.Where(g => g.activeInHierarchy).ToList();

        public static GameObject Find(string name) => Active().FirstOrDefault(g => g.name == name);

        public T AddComponent<T>() where T : Component
        {
            var c = (T)Activator.CreateInstance(typeof(T));
            c.gameObject = this;
            c.name = name;
            components.Add(c);
            if (c is Behaviour b && activeInHierarchy)
                Host.Wake(b);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        /// <summary>This object's own, then those of its active children, depth first.</summary>
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>() =>
            components.OfType<T>().Concat(transform.children.Where(c => c.gameObject.activeSelf).SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();

        public void SetActive(bool value)
        {
            var wasActive = activeInHierarchy;
            activeSelf = value;
            Refresh(wasActive);
        }

        /// <summary>Runs Awake/OnEnable or OnDisable over the hierarchy when its activity changed.</summary>
        internal void Refresh(bool wasActive)
        {
            var now = activeInHierarchy;
            if (now != wasActive)
                Visit(this, now);
        }

        static void Visit(GameObject go, bool active)
        {
            foreach (var b in go.components.OfType<Behaviour>().ToList())
            {
                if (active)
                    Host.Wake(b);
                else if (b.awoken && b.enabled)
                    Host.Send(b, "OnDisable");
            }
            foreach (var child in go.transform.children.ToList())
                if (child.gameObject.activeSelf)
                    Visit(child.gameObject, active);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get; private set; }
        public Transform root => parent == null ? this : parent.root;

        public Vector3 position
        {
            // Only parent positions are added here, unlike Unity, which also applies the parent's
            // rotation and scale, so localScale never affects position.
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            var wasActive = gameObject.activeInHierarchy;
            var pos = position;
            Attach(newParent);
            if (worldPositionStays)
                position = pos;
            gameObject.Refresh(wasActive);
        }

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        internal void Attach(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
    }

    public class Behaviour : Component
    {
        internal bool awoken, started;
        bool _enabled = true;

        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value)
                    return;
                _enabled = value;
                if (awoken && gameObject.activeInHierarchy)
                    Host.Send(this, value ? "OnEnable" : "OnDisable");
            }
        }

        public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time) => Host.invokes.Add((this, methodName, Time.time + time));

        /// <summary>
        /// The body is empty because this stub runs no coroutines, unlike Unity, which stops every
        /// coroutine the script started.
        /// </summary>
        public void StopAllCoroutines()
        {
        }
    }

    public class ScriptableObject : Object
    {
    }
}
