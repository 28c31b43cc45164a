// Plain stand-in for the Unity engine (not Unity's code): Object, GameObject, Component, Behaviour, MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
#pragma warning disable 660, 661
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed;
            bool bNull = (object)b == null || b.destroyed;
            if (aNull || bNull)
                return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return (object)o != null && !o.destroyed;
        }

        public static Object Instantiate(Object original)
        {
            return Scene.Clone(original, null, false);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Scene.Clone(original, null, false);
        }

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            return (T)Scene.Clone(original, parent, worldPositionStays);
        }

        /// <summary>
        /// Destruction happens at once here, so the object already reads as null on the next line,
        /// where Unity destroys it at the end of the current frame. A Transform is only flagged
        /// destroyed here and its GameObject stays in place, where Unity refuses to destroy a
        /// Transform and logs an error.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj == null)
                return;
            if (obj is GameObject go)
                Scene.DestroyTree(go, true);
            else if (obj is Component c && !(c is Transform))
                Scene.DestroyComponent(c);
            else
                obj.destroyed = true;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null)
                go.transform.root.gameObject.keep = true;
        }
    }
#pragma warning restore 660, 661

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isAsset;
        internal bool keep;
        internal bool activeSelfValue = true;

        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, false)
        {
        }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            isAsset = asset;
            Attach(new Transform());
            if (!asset)
                Scene.objects.Add(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }

        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return activeSelfValue; } }

        public bool activeInHierarchy
        {
            get
            {
                if (destroyed || !activeSelfValue)
                    return false;
                Transform p = transform.parent;
                return p == null || p.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (activeSelfValue == value)
                return;
            bool was = activeInHierarchy;
            activeSelfValue = value;
            if (isAsset || was == activeInHierarchy)
                return;
            if (value)
                Scene.Activate(this);
            else
                Scene.Deactivate(this);
        }

        /// <summary>
        /// A tag that is not defined simply compares false here, where Unity reports an error for
        /// it.
        /// </summary>
        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        internal void Attach(Component c)
        {
            c.owner = this;
            components.Add(c);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        internal Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(r.type) == null)
                    AddComponent(r.type);
            }
            if (type == typeof(RectTransform))
                return transform as RectTransform ?? Scene.SwapToRect(this);
            var c = (Component)Activator.CreateInstance(type, true);
            Serialization.ApplyDefaults(c);
            Attach(c);
            if (!isAsset && activeInHierarchy)
                Scene.Wake(c);
            return c;
        }

        internal Component GetComponent(Type type)
        {
            foreach (var c in components)
            {
                if (!c.destroyed && type.IsInstanceOfType(c))
                    return c;
            }
            return null;
        }

        public T GetComponent<T>()
        {
            foreach (var c in components)
            {
                if (!c.destroyed && c is T t)
                    return t;
            }
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (var c in components)
            {
                if (!c.destroyed && c is T t)
                    list.Add(t);
            }
            return list.ToArray();
        }

        /// <summary>
        /// A name without a slash matches only top-level objects here, where Unity searches active
        /// objects at any depth; a path with slashes starts from a top-level object here as in
        /// Unity.
        /// </summary>
        public static GameObject Find(string name)
        {
            string path = name.TrimStart('/');
            int slash = path.IndexOf('/');
            string rootName = slash < 0 ? path : path.Substring(0, slash);
            foreach (var go in Scene.objects.ToArray())
            {
                if (go.transform.parent != null || go.name != rootName)
                    continue;
                Transform t = slash < 0 ? go.transform : go.transform.Find(path.Substring(slash + 1));
                if (t != null && t.gameObject.activeInHierarchy)
                    return t.gameObject;
            }
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject owner;
        internal bool awoken;
        internal bool started;

        public GameObject gameObject { get { return owner; } }

        public Transform transform { get { return owner.transform; } }

        public override string name { get { return owner.name; } set { owner.name = value; } }

        public string tag { get { return owner.tag; } set { owner.tag = value; } }

        public T GetComponent<T>()
        {
            return owner.GetComponent<T>();
        }

        public bool CompareTag(string tag)
        {
            return owner.CompareTag(tag);
        }
    }

    public class Behaviour : Component
    {
        bool enabledValue = true;

        public bool enabled
        {
            get { return enabledValue; }
            set
            {
                if (enabledValue == value)
                    return;
                enabledValue = value;
                if (awoken && !destroyed && owner.activeInHierarchy)
                    Scene.Send(this, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Scene.StartCoroutine(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
                routine.done = true;
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Scene.InvokeRepeating(this, methodName, time, repeatRate);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }
}
