// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component,
// Behaviour, MonoBehaviour, Transform): only what the game's scripts call, doing the real work on
// the small engine loop in Host.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }
        internal bool destroyed;

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object other ? this == other : o is null && destroyed;
        public override int GetHashCode() => base.GetHashCode();

        public static void Destroy(Object o)
        {
            // Unlike Unity, where destroying a component removes only that component, this stub
            // destroys the component's whole GameObject.
            if (o is Component c) o = c.gameObject;
            if (o is GameObject go) Host.destroyQueue.Add(go);
        }

        public static void DontDestroyOnLoad(Object o)
        {
            if (o is Component c) o = c.gameObject;
            if (o is GameObject go) Host.kept.Add(go);
        }

        public static T Instantiate<T>(T original) where T : Object => Host.Clone(original, null);

        /// <summary>
        /// The rotation argument is ignored here, whereas Unity applies it to the clone.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
            => Host.Clone(original, position);

        public override string ToString() => name;
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelf_ = true;
        public string tag = "Untagged";
        public Transform transform { get; private set; }
        public GameObject gameObject => this;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Host.objects.Add(this);
            if (!Host.building) Host.created.Add(this);
        }

        public bool activeSelf => activeSelf_;
        public bool activeInHierarchy => !destroyed && activeSelf_ && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (activeSelf_ == value) return;
            activeSelf_ = value;
            if (value && activeInHierarchy && !Host.building) Host.Wake(this);
        }

        public T GetComponent<T>() where T : class
        {
            foreach (var c in components)
                if (c is T t) return t;
            return null;
        }

        public T AddComponent<T>() where T : Component, new() => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            if (c is Transform t)
            {
                var old = transform;
                if (old != null)
                {
                    components.Remove(old);
                    t.CopyPlacement(old);
                }
                transform = t;
                components.Insert(0, t);
            }
            else components.Add(c);
            if (!Host.building && activeInHierarchy && c is MonoBehaviour mb) Host.Awake(mb);
            return c;
        }

        public static GameObject Find(string name) => Host.FindActive(name, 1);

        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            Host.objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal double wakeAt;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine { owner = this, routine = routine };
            Host.Advance(co);
            return co;
        }

        public void StopCoroutine(Coroutine routine) => Host.coroutines.Remove(routine);

        public void Invoke(string methodName, float time) =>
            Host.invokes.Add(new Host.Invocation { owner = this, method = methodName, at = Time.time + time });
    }

    public class Transform : Component
    {
        [NonSerialized] Transform parent_;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Quaternion localRotation = Quaternion.identity;

        internal void CopyPlacement(Transform other)
        {
            localPosition = other.localPosition;
            localScale = other.localScale;
            parent_ = other.parent_;
            children.AddRange(other.children);
            if (parent_ != null) parent_.children[parent_.children.IndexOf(other)] = this;
            foreach (var child in children) child.parent_ = this;
        }

        public Vector3 position
        {
            // Only the parent's position is added: unlike in Unity, parent rotation and scale do
            // not change the world position.
            get => parent_ is null ? localPosition : parent_.position + localPosition;
            set => localPosition = parent_ is null ? value : value - parent_.position;
        }

        /// <summary>
        /// The world rotation is just the local one here, with no parent rotation combined as in
        /// Unity.
        /// </summary>
        public Quaternion rotation { get => localRotation; set => localRotation = value; }

        // Setting the parent keeps the world position, as in Unity.
        public Transform parent
        {
            get => parent_;
            set => SetParent(value);
        }

        public void SetParent(Transform newParent)
        {
            Vector3 world = position;
            parent_?.children.Remove(this);
            parent_ = newParent;
            newParent?.children.Add(this);
            position = world;
        }

        // Finds a child, active or not, by name or by a path of names ("Candy1(Clone)/Shadow").
        public Transform Find(string path)
        {
            Transform current = this;
            foreach (var part in path.Split('/'))
            {
                current = current.children.FirstOrDefault(c => !c.gameObject.destroyed && c.gameObject.name == part);
                if (current is null) return null;
            }
            return current;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition
        {
            get => new Vector2(localPosition.x, localPosition.y);
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
    }
}
