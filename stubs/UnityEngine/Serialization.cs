// Plain stand-in for the Unity engine (not Unity's code): serialised fields, their defaults on
// AddComponent and their copy on Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// A field holding a class that is not [Serializable], such as a delegate or a dictionary, is
    /// passed to the copy as the same object. Unity's Instantiate does not copy such fields, so
    /// there the clone keeps its own initial value.
    /// </summary>
    internal static class Serialization
    {
        static readonly Dictionary<Type, List<FieldInfo>> cache = new Dictionary<Type, List<FieldInfo>>();

        // Public or [SerializeField] instance fields, down to the engine's own base classes.
        internal static List<FieldInfo> Fields(Type type)
        {
            if (cache.TryGetValue(type, out var list))
                return list;
            list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || !(f.IsPublic || f.IsDefined(typeof(SerializeField), true)))
                        continue;
                    list.Add(f);
                }
            }
            cache[type] = list;
            return list;
        }

        static bool IsSerializableClass(Type t)
        {
            return t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(t)
                && !typeof(Delegate).IsAssignableFrom(t) && t != typeof(string) && t.GetConstructor(Type.EmptyTypes) != null;
        }

        internal static void ApplyDefaults(object o, int depth = 0)
        {
            if (depth > 7)
                return;
            foreach (var f in Fields(o.GetType()))
            {
                if (f.GetValue(o) != null)
                    continue;
                Type t = f.FieldType;
                if (t == typeof(string))
                    f.SetValue(o, string.Empty);
                else if (t.IsArray)
                    f.SetValue(o, Array.CreateInstance(t.GetElementType(), 0));
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                    f.SetValue(o, Activator.CreateInstance(t));
                else if (IsSerializableClass(t))
                {
                    object v = Activator.CreateInstance(t);
                    ApplyDefaults(v, depth + 1);
                    f.SetValue(o, v);
                }
            }
        }

        internal static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            foreach (var f in Fields(src.GetType()))
                f.SetValue(dst, CopyValue(f.GetValue(src), map));
            if (src is Behaviour b)
                ((Behaviour)dst).enabled = b.enabled;
        }

        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out var copy) ? copy : o;
                case Array a:
                    var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++)
                        arr.SetValue(CopyValue(a.GetValue(i), map), i);
                    return arr;
                case IList list when v.GetType().IsGenericType:
                    var l = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var item in list)
                        l.Add(CopyValue(item, map));
                    return l;
            }
            if (!IsSerializableClass(v.GetType()))
                return v;
            object c = Activator.CreateInstance(v.GetType());
            CopyFields(v, c, map);
            return c;
        }
    }
}
