// Plain stand-in for the Unity engine (not Unity's code): the scene's objects, their messages,
// coroutines and invokes, Instantiate and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Scene
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invoke> invokes = new List<Invoke>();
        internal static double time;
        internal static int frame;

        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        internal class Invoke
        {
            public MonoBehaviour owner;
            public MethodInfo method;
            public double next;
            public float rate;
        }

        static MethodInfo FindMessage(Type type, string name)
        {
            if (messages.TryGetValue((type, name), out var m))
                return m;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethod(name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            messages[(type, name)] = m;
            return m;
        }

        internal static object Send(Component c, string name)
        {
            object result = null;
            MethodInfo m = c is MonoBehaviour ? FindMessage(c.GetType(), name) : null;
            if (m != null)
                Call(() => result = m.Invoke(m.IsStatic ? null : c, null));
            return result;
        }

        // Like Unity, an exception in the game's code is logged and the frame goes on.
        internal static void Call(Action a)
        {
            try
            {
                a();
            }
            catch (Exception e)
            {
                Host.Error(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e);
            }
        }

        static IEnumerable<GameObject> Tree(GameObject go, bool activeOnly)
        {
            yield return go;
            foreach (var child in go.transform.children.ToArray())
            {
                if (activeOnly && !child.gameObject.activeSelf)
                    continue;
                foreach (var g in Tree(child.gameObject, activeOnly))
                    yield return g;
            }
        }

        internal static void Wake(Component c)
        {
            c.awoken = true;
            Send(c, "Awake");
            if (!c.destroyed && c is Behaviour b && b.enabled && c.gameObject.activeInHierarchy)
                Send(c, "OnEnable");
        }

        // go has just become active in the hierarchy: Awake once, then OnEnable.
        internal static void Activate(GameObject go)
        {
            foreach (var g in Tree(go, true))
            {
                foreach (var c in g.components.ToArray())
                {
                    if (c.destroyed || !g.activeInHierarchy)
                        continue;
                    if (!c.awoken)
                        Wake(c);
                    else if (c is Behaviour b && b.enabled)
                        Send(c, "OnEnable");
                }
            }
        }

        // go has just stopped being active in the hierarchy: OnDisable, and its coroutines stop.
        internal static void Deactivate(GameObject go)
        {
            foreach (var g in Tree(go, true))
            {
                foreach (var c in g.components.ToArray())
                {
                    if (c.awoken && !c.destroyed && c is Behaviour b && b.enabled)
                        Send(c, "OnDisable");
                    foreach (var co in coroutines)
                    {
                        if (co.owner == c)
                            co.done = true;
                    }
                }
            }
        }

        internal static void DestroyTree(GameObject go, bool messages)
        {
            // A prefab from Resources.Load is destroyed like a scene object here and stays
            // destroyed in the Resources cache, where Unity refuses to Destroy an asset and logs
            // an error.
            if (go.destroyed)
                return;
            if (messages && go.activeInHierarchy && !go.isAsset)
                Deactivate(go);
            foreach (var g in Tree(go, false))
            {
                foreach (var c in g.components)
                {
                    if (messages && c.awoken && !c.destroyed)
                        Send(c, "OnDestroy");
                    c.destroyed = true;
                }
                g.destroyed = true;
                objects.Remove(g);
            }
            Transform parent = go.transform.parent;
            if (parent != null)
            {
                parent.children.Remove(go.transform);
                go.transform.parentValue = null;
                if (messages)
                    ChildrenChanged(parent);
            }
        }

        internal static void DestroyComponent(Component c)
        {
            if (c.awoken && c is Behaviour b && b.enabled && c.gameObject.activeInHierarchy)
                Send(c, "OnDisable");
            if (c.awoken)
                Send(c, "OnDestroy");
            c.destroyed = true;
            c.gameObject.components.Remove(c);
        }

        static void ChildrenChanged(Transform parent)
        {
            if (parent.gameObject.isAsset || !parent.gameObject.activeInHierarchy)
                return;
            foreach (var c in parent.gameObject.components.ToArray())
            {
                if (c.awoken && !c.destroyed)
                    Send(c, "OnTransformChildrenChanged");
            }
        }

        internal static void SetParent(Transform t, Transform p, bool worldPositionStays)
        {
            GameObject go = t.gameObject;
            bool was = go.activeInHierarchy;
            Vector3 world = t.position;
            Transform old = t.parentValue;
            if (old != null)
                old.children.Remove(t);
            t.parentValue = p;
            if (p != null)
                p.children.Add(t);
            if (worldPositionStays)
                t.position = world;
            // Only the old and the new parent are told of the move here, where Unity also sends
            // OnTransformParentChanged to the moved object and everything below it.
            if (old != null)
                ChildrenChanged(old);
            if (p != null)
                ChildrenChanged(p);
            if (go.isAsset || was == go.activeInHierarchy)
                return;
            if (was)
                Deactivate(go);
            else
                Activate(go);
        }

        internal static RectTransform SwapToRect(GameObject go)
        {
            Transform old = go.transform;
            var rt = new RectTransform { localPosition = old.localPosition, rotation = old.rotation, localScale = old.localScale };
            rt.owner = go;
            rt.parentValue = old.parentValue;
            if (old.parentValue != null)
                old.parentValue.children[old.parentValue.children.IndexOf(old)] = rt;
            foreach (var child in old.children)
            {
                child.parentValue = rt;
                rt.children.Add(child);
            }
            go.components[0] = rt;
            old.destroyed = true;
            return rt;
        }

        // A deep copy of the tree; fields that point into the tree point at the copies.
        internal static Object Clone(Object original, Transform parent, bool worldPositionStays)
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
                throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<Object, Object>();
            var made = new List<GameObject>();
            GameObject copy = CopyTree(source, map, made);
            foreach (var pair in map)
            {
                if (pair.Key is Component c && !(c is Transform))
                    Serialization.CopyFields(c, (Component)pair.Value, map);
            }
            copy.name = source.name + "(Clone)";
            Vector3 world = source.transform.position;
            if (parent != null)
            {
                copy.transform.parentValue = parent;
                parent.children.Add(copy.transform);
                if (worldPositionStays)
                    copy.transform.position = world;
            }
            else
            {
                copy.transform.localPosition = world;
            }
            foreach (var g in made)
            {
                g.isAsset = false;
                objects.Add(g);
            }
            if (copy.activeInHierarchy)
                Activate(copy);
            if (parent != null)
                ChildrenChanged(parent);
            return original is Component ? map[original] : copy;
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map, List<GameObject> made)
        {
            var dst = new GameObject(src.name, true) { tag = src.tag, layer = src.layer };
            dst.activeSelfValue = src.activeSelfValue;
            made.Add(dst);
            map[src] = dst;
            if (src.transform is RectTransform rect)
                SwapToRect(dst).sizeDelta = rect.sizeDelta;
            Transform t = dst.transform;
            t.localPosition = src.transform.localPosition;
            t.rotation = src.transform.rotation;
            t.localScale = src.transform.localScale;
            map[src.transform] = t;
            foreach (var c in src.components)
            {
                if (c is Transform || c.destroyed)
                    continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                dst.Attach(copy);
                map[c] = copy;
            }
            foreach (var child in src.transform.children)
            {
                GameObject cc = CopyTree(child.gameObject, map, made);
                cc.transform.parentValue = t;
                t.children.Add(cc.transform);
            }
            return dst;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner };
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.Log("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                co.done = true;
                return co;
            }
            co.stack.Push(routine);
            Advance(co);
            if (!co.done)
                coroutines.Add(co);
            return co;
        }

        // Runs the routine (and routines it yields) to its next wait.
        static void Advance(Coroutine co)
        {
            co.waitFor = null;
            while (co.stack.Count > 0 && !co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool more = false;
                Call(() => more = top.MoveNext());
                if (co.done)
                    return;
                if (!more)
                {
                    co.stack.Pop();
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested)
                {
                    co.stack.Push(nested);
                    continue;
                }
                co.waitFor = current;
                co.yieldFrame = frame;
                if (current is WaitForSeconds w)
                    co.resumeAt = time + w.seconds;
                return;
            }
            co.done = true;
        }

        static bool Ready(Coroutine co)
        {
            if (co.yieldFrame >= frame)
                return false;
            switch (co.waitFor)
            {
                case WaitForSeconds _:
                    return time + 1e-6 >= co.resumeAt;
                case Coroutine other:
                    return other.done;
                case WWW www:
                    return www.isDone;
            }
            // Any other yielded value, such as null, WaitForEndOfFrame or WaitForFixedUpdate,
            // resumes on the next frame here, where Unity resumes WaitForEndOfFrame at the end of
            // the same frame.
            return true;
        }

        internal static void InvokeRepeating(MonoBehaviour owner, string methodName, float delay, float rate)
        {
            MethodInfo m = null;
            for (Type t = owner.GetType(); m == null && t != null; t = t.BaseType)
                m = t.GetMethod(methodName, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            // An unknown method name throws here at the InvokeRepeating call, where Unity logs an
            // error rather than throwing.
            if (m == null)
                throw new MissingMethodException(owner.GetType().Name, methodName);
            invokes.Add(new Invoke { owner = owner, method = m, next = time + delay, rate = rate });
        }

        internal static void Frame(float deltaTime)
        {
            frame++;
            time += deltaTime;
            Time.time = (float)time;
            Time.deltaTime = deltaTime;
            var behaviours = new List<MonoBehaviour>();
            foreach (var go in objects)
            {
                foreach (var c in go.components)
                {
                    if (c is MonoBehaviour b)
                        behaviours.Add(b);
                }
            }
            foreach (var b in behaviours)
            {
                if (!b.started && Live(b))
                {
                    b.started = true;
                    // Start may be a coroutine.
                    if (Send(b, "Start") is IEnumerator routine)
                        StartCoroutine(b, routine);
                }
            }
            foreach (var b in behaviours)
            {
                if (b.started && Live(b))
                    Send(b, "Update");
            }
            foreach (var co in coroutines.ToArray())
            {
                if (!co.done && co.owner.destroyed)
                    co.done = true;
                if (!co.done && Ready(co))
                    Advance(co);
            }
            coroutines.RemoveAll(co => co.done);
            foreach (var inv in invokes.ToArray())
            {
                if (inv.owner.destroyed)
                {
                    invokes.Remove(inv);
                    continue;
                }
                if (time + 1e-6 < inv.next)
                    continue;
                inv.next += inv.rate;
                Call(() => inv.method.Invoke(inv.method.IsStatic ? null : inv.owner, null));
            }
        }

        static bool Live(MonoBehaviour b)
        {
            return !b.destroyed && b.awoken && b.enabled && b.gameObject.activeInHierarchy;
        }
    }
}
