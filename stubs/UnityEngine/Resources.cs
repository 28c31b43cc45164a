// Plain stand-in for the Unity engine (not Unity's code): Resources.Load reads the game's views as JSON
// prefabs (<root>/<path>.json) and gives a blank Sprite where <path>.png exists.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly string root = Path.Combine(AppContext.BaseDirectory, "Resources");
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

        public static Object Load(string path)
        {
            return Load<Object>(path);
        }

        public static T Load<T>(string path) where T : Object
        {
            string file = Path.Combine(root, path);
            if (typeof(T) == typeof(Sprite))
                return File.Exists(file + ".png") ? (T)(Object)new Sprite { name = Path.GetFileName(path) } : null;
            if (!prefabs.TryGetValue(path, out var prefab))
            {
                prefab = File.Exists(file + ".json") ? Prefab.Read(File.ReadAllText(file + ".json")) : null;
                prefabs[path] = prefab;
            }
            // Only a Sprite or a JSON prefab can be loaded here; a request for another asset type,
            // such as a Texture2D or a TextAsset, gives null, where Unity loads that asset.
            return prefab as T;
        }
    }

    // { name, active, tag, layer, position, components: { "Type.FullName": { field: value } }, children }
    internal static class Prefab
    {
        internal static GameObject Read(string json)
        {
            using (var doc = JsonDocument.Parse(json))
            {
                var fields = new List<(Component, JsonElement)>();
                GameObject root = Build(doc.RootElement, fields);
                foreach (var (c, values) in fields)
                {
                    foreach (var p in values.EnumerateObject())
                        Set(c, p.Name, p.Value, root);
                }
                return root;
            }
        }

        static GameObject Build(JsonElement e, List<(Component, JsonElement)> fields)
        {
            var go = new GameObject(e.GetProperty("name").GetString(), true);
            if (e.TryGetProperty("active", out var active))
                go.activeSelfValue = active.GetBoolean();
            if (e.TryGetProperty("tag", out var tag))
                go.tag = tag.GetString();
            if (e.TryGetProperty("layer", out var layer))
                go.layer = layer.GetInt32();
            if (e.TryGetProperty("position", out var pos))
                go.transform.localPosition = (Vector3)Convert(pos, typeof(Vector3), null);
            if (e.TryGetProperty("components", out var comps))
            {
                foreach (var p in comps.EnumerateObject())
                    fields.Add((go.AddComponent(FindType(p.Name)), p.Value));
            }
            if (e.TryGetProperty("children", out var children))
            {
                foreach (var ce in children.EnumerateArray())
                {
                    Transform child = Build(ce, fields).transform;
                    child.parentValue = go.transform;
                    go.transform.children.Add(child);
                }
            }
            return go;
        }

        static Type FindType(string fullName)
        {
            foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type t = a.GetType(fullName);
                if (t != null)
                    return t;
            }
            throw new TypeLoadException("No component type " + fullName);
        }

        static void Set(object target, string member, JsonElement value, GameObject root)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                const BindingFlags flags = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
                FieldInfo f = t.GetField(member, flags);
                if (f != null)
                {
                    f.SetValue(target, Convert(value, f.FieldType, root));
                    return;
                }
                PropertyInfo p = t.GetProperty(member, flags);
                if (p != null)
                {
                    p.SetValue(target, Convert(value, p.PropertyType, root));
                    return;
                }
            }
            throw new MissingMemberException(target.GetType().FullName, member);
        }

        static object Convert(JsonElement v, Type type, GameObject root)
        {
            if (v.ValueKind == JsonValueKind.Null)
                return null;
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                string path = v.GetString();
                Transform t = path == string.Empty ? root.transform : root.transform.Find(path);
                if (t == null)
                    throw new ArgumentException("No object " + path + " in prefab " + root.name);
                return type == typeof(GameObject) ? t.gameObject : (object)t.gameObject.GetComponent(type);
            }
            if (type == typeof(string))
                return v.GetString();
            if (type == typeof(bool))
                return v.GetBoolean();
            if (type.IsEnum)
                return v.ValueKind == JsonValueKind.String ? Enum.Parse(type, v.GetString()) : Enum.ToObject(type, v.GetInt32());
            if (type.IsPrimitive)
                return System.Convert.ChangeType(v.GetDouble(), type);
            if (type == typeof(Vector2) || type == typeof(Vector3) || type == typeof(Color))
            {
                var n = new List<float>();
                foreach (var x in v.EnumerateArray())
                    n.Add(x.GetSingle());
                while (n.Count < 4)
                    n.Add(type == typeof(Color) ? 1 : 0);
                if (type == typeof(Color))
                    return new Color(n[0], n[1], n[2], n[3]);
                return type == typeof(Vector2) ? (object)new Vector2(n[0], n[1]) : new Vector3(n[0], n[1], n[2]);
            }
            if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
            {
                Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
                foreach (var x in v.EnumerateArray())
                    list.Add(Convert(x, element, root));
                if (!type.IsArray)
                    return list;
                var arr = Array.CreateInstance(element, list.Count);
                list.CopyTo(arr, 0);
                return arr;
            }
            object o = Activator.CreateInstance(type);
            foreach (var p in v.EnumerateObject())
                Set(o, p.Name, p.Value, root);
            return o;
        }
    }
}
