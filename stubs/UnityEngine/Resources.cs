// Stand-in for the Unity engine: Resources, the asset types, Instantiate's cloning and the JSON prefab loader.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using LitJson;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        [NonSerialized] string m_text;
        public TextAsset(string text) { m_text = text; }
        public string text { get { return m_text; } }
    }

    // Blank assets: only a name.
    public sealed class Sprite : Object { }
    public sealed class AudioClip : Object { }
    public sealed class AssetBundle : Object { }

    public class Material : Object
    {
        [NonSerialized] Dictionary<string, float> m_floats = new Dictionary<string, float>();
        public void SetFloat(string name, float value) { m_floats[name] = value; }
    }

    public static class Resources
    {
        static Dictionary<string, Object> s_cache = new Dictionary<string, Object>();
        static readonly string[] s_audio = { ".wav", ".mp3", ".ogg", ".aif", ".aiff" };
        static readonly string[] s_text = { ".txt", ".xml", ".json", ".csv", ".bytes", ".html", ".htm", ".yaml", ".fnt" };

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path) { return Load(path, typeof(Object)); }

        static Object Load(string path, Type type)
        {
            string key = path + "|" + type.Name;
            if (s_cache.TryGetValue(key, out Object cached) && cached) return cached;
            // Unlike Unity, which loads assets packed from the project's Resources folders, files
            // are read here from a Resources folder beside the program. The file is found by
            // extension: a text extension gives a TextAsset, .prefab gives a GameObject built from
            // JSON, and any other file matching the stem gives a sprite or an audio clip.
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string dir = Path.GetDirectoryName(file), stem = Path.GetFileName(file);
            Object asset = null;
            string text = Array.Find(s_text, e => File.Exists(file + e));
            if (text != null && type.IsAssignableFrom(typeof(TextAsset)))
                asset = new TextAsset(File.ReadAllText(file + text));
            else if (File.Exists(file + ".prefab") && type.IsAssignableFrom(typeof(GameObject)))
                asset = PrefabLoader.Load(File.ReadAllText(file + ".prefab"));
            else if (Directory.Exists(dir))
                foreach (string f in Directory.GetFiles(dir, stem + ".*"))
                {
                    bool audio = Array.IndexOf(s_audio, Path.GetExtension(f).ToLowerInvariant()) >= 0;
                    Type t = type == typeof(Object) ? (audio ? typeof(AudioClip) : typeof(Sprite)) : type;
                    // A sprite or clip made here holds no image or sound data, only the name set
                    // below. A request for any type other than TextAsset, GameObject, Sprite,
                    // AudioClip or Object gives null, where Unity would load, for example, a
                    // texture.
                    if (t == typeof(AudioClip) || t == typeof(Sprite)) { asset = (Object)Activator.CreateInstance(t); break; }
                }
            if (asset != null) { asset.name = stem; s_cache[key] = asset; }
            return asset;
        }
    }

    // Instantiate: clones the hierarchy and the serialized fields of every component (Unity's rules:
    // public or [SerializeField], not [NonSerialized]); references inside the clone are remapped.
    static class Cloner
    {
        internal static Object Instantiate(Object original, Transform parent, (Vector3 position, Quaternion rotation)? place)
        {
            GameObject src = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<Component> pairs = new List<Component>();
            GameObject copy = CloneTree(src, map, pairs);
            for (int i = 0; i < pairs.Count; i += 2) CopyFields(pairs[i], pairs[i + 1], pairs[i].GetType(), map);
            copy.name = src.name + "(Clone)";
            if (parent != null) copy.transform.SetParent(parent, false);
            if (place != null) { copy.transform.position = place.Value.position; copy.transform.rotation = place.Value.rotation; }
            if (copy.activeInHierarchy) Engine.HierarchyActivation(copy, true);
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, List<Component> pairs)
        {
            GameObject go = new GameObject(src.name, false, src.transform is RectTransform);
            go.m_activeSelf = src.m_activeSelf;
            go.tag = src.tag;
            map[src] = go;
            foreach (Component c in src.m_components)
            {
                Component n = c is Transform ? go.transform : (Component)Activator.CreateInstance(c.GetType(), true);
                n.m_gameObject = go;
                if (!(c is Transform)) go.m_components.Add(n);
                map[c] = n;
                pairs.Add(c); pairs.Add(n);
            }
            foreach (Transform t in src.transform.m_children)
            {
                GameObject child = CloneTree(t.gameObject, map, pairs);
                Engine.s_roots.Remove(child);
                child.transform.m_parent = go.transform;
                go.transform.m_children.Add(child.transform);
            }
            return go;
        }

        static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(flags))
                    if (Serialized(f)) f.SetValue(to, Copy(f.GetValue(from), map));
        }

        static bool Serialized(FieldInfo f)
        {
            if (f.IsDefined(typeof(NonSerializedAttribute))) return false;
            if (f.DeclaringType.Assembly == typeof(Object).Assembly) return true;
            return (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && SerializableType(f.FieldType);
        }

        static bool SerializableType(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 && SerializableType(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return SerializableType(t.GetGenericArguments()[0]);
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.Assembly == typeof(Object).Assembly) return true;
            return t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t) && !(t.Namespace ?? "").StartsWith("System") && !t.IsGenericType;
        }

        static object Copy(object v, Dictionary<Object, Object> map)
        {
            if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
            if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            Type t = v.GetType();
            if (v is Array a)
            {
                Array n = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(Copy(a.GetValue(i), map), i);
                return n;
            }
            if (v is IList list)
            {
                IList n = (IList)Activator.CreateInstance(t);
                foreach (object e in list) n.Add(Copy(e, map));
                return n;
            }
            if (t.IsValueType && t.Assembly == typeof(Object).Assembly) return v;
            object c = Activator.CreateInstance(t, true);
            CopyFields(v, c, t, map);
            return c;
        }
    }

    // Prefab files: JSON, one node a GameObject.
    static class PrefabLoader
    {
        static Dictionary<string, Type> s_types = new Dictionary<string, Type>();

        internal static GameObject Load(string json)
        {
            List<(JsonData, Component)> bindings = new List<(JsonData, Component)>();
            GameObject root = Build(JsonMapper.ToObject(json), null, bindings);
            foreach ((JsonData data, Component c) in bindings)
                foreach (string key in data.Keys)
                    if (key != "type") SetMember(c, key, data[key], root);
            return root;
        }

        static GameObject Build(JsonData node, Transform parent, List<(JsonData, Component)> bindings)
        {
            GameObject go = new GameObject((string)node["name"], true);
            if (parent != null) go.transform.SetParent(parent, false);
            IDictionary keys = node;
            if (keys.Contains("active")) go.m_activeSelf = (bool)node["active"];
            if (keys.Contains("tag")) go.tag = (string)node["tag"];
            if (keys.Contains("components"))
                foreach (JsonData cd in node["components"])
                {
                    Type t = FindType((string)cd["type"]);
                    Component c = t == typeof(Transform) || (t == typeof(RectTransform) && go.transform is RectTransform) ? go.transform : go.AddComponent(t);
                    bindings.Add((cd, c));
                }
            if (keys.Contains("position")) go.transform.localPosition = (Vector3)Convert(node["position"], typeof(Vector3), null);
            if (keys.Contains("rotation")) go.transform.localRotation = Quaternion.Euler((Vector3)Convert(node["rotation"], typeof(Vector3), null));
            if (keys.Contains("scale")) go.transform.localScale = (Vector3)Convert(node["scale"], typeof(Vector3), null);
            if (keys.Contains("children"))
                foreach (JsonData child in node["children"]) Build(child, go.transform, bindings);
            return go;
        }

        static Type FindType(string name)
        {
            if (s_types.TryGetValue(name, out Type found)) return found;
            List<Assembly> assemblies = new List<Assembly>(AppDomain.CurrentDomain.GetAssemblies());
            try { assemblies.Insert(0, Assembly.Load("Assembly-CSharp")); } catch (IOException) { }
            foreach (Assembly a in assemblies)
            {
                Type[] types;
                try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types; }
                foreach (Type t in types)
                    if (t != null && t.Name == name && typeof(Component).IsAssignableFrom(t)) { found = t; break; }
                if (found != null) break;
            }
            if (found == null) throw new ArgumentException("Prefab: no component type " + name);
            return s_types[name] = found;
        }

        static void SetMember(object target, string key, JsonData value, GameObject root)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(key, flags | BindingFlags.DeclaredOnly);
                if (f != null) { f.SetValue(target, Convert(value, f.FieldType, root)); return; }
                PropertyInfo p = t.GetProperty(key, flags | BindingFlags.DeclaredOnly);
                if (p != null && p.CanWrite) { p.SetValue(target, Convert(value, p.PropertyType, root)); return; }
            }
            throw new ArgumentException("Prefab: " + target.GetType().Name + " has no member " + key);
        }

        static double Number(JsonData v) { return v.IsDouble ? (double)v : v.IsLong ? (long)v : (int)v; }

        static object Convert(JsonData v, Type t, GameObject root)
        {
            if (v == null) return null;
            if (t == typeof(string)) return (string)v;
            if (t == typeof(bool)) return (bool)v;
            if (t.IsEnum) return v.IsString ? Enum.Parse(t, (string)v) : Enum.ToObject(t, (int)v);
            if (t.IsPrimitive) return System.Convert.ChangeType(Number(v), t);
            if (t == typeof(Vector3) || t == typeof(Vector2) || t == typeof(Color))
            {
                float[] f = new float[4];
                for (int i = 0; i < v.Count; i++) f[i] = (float)Number(v[i]);
                if (t == typeof(Color)) return new Color(f[0], f[1], f[2], v.Count > 3 ? f[3] : 1);
                return t == typeof(Vector2) ? (object)new Vector2(f[0], f[1]) : new Vector3(f[0], f[1], f[2]);
            }
            if (t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)))
            {
                Type e = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                IList list = t.IsArray ? Array.CreateInstance(e, v.Count) : (IList)Activator.CreateInstance(t);
                for (int i = 0; i < v.Count; i++)
                    if (t.IsArray) list[i] = Convert(v[i], e, root); else list.Add(Convert(v[i], e, root));
                return list;
            }
            if (typeof(Events.UnityEvent).IsAssignableFrom(t))
            {
                Events.UnityEvent ev = (Events.UnityEvent)Activator.CreateInstance(t);
                foreach (JsonData call in v) ev.m_persistent.Add(((GameObject)Convert(call["target"], typeof(GameObject), root), (string)call["method"]));
                return ev;
            }
            if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
            {
                string path = (string)v;
                Transform found = path == "" ? root.transform : root.transform.Find(path);
                if (found == null) throw new ArgumentException("Prefab: no object at " + path);
                return t == typeof(GameObject) ? found.gameObject : (object)found.GetComponent(t);
            }
            // A reference to an asset is a new blank object of the field's type with only the
            // given name. Unlike in a Unity prefab, it is not the object that Resources.Load
            // returns for that name, and it carries no data.
            if (typeof(Object).IsAssignableFrom(t) && v.IsString)
            {
                Object asset = (Object)Activator.CreateInstance(t, true);
                asset.name = (string)v;
                return asset;
            }
            object obj = Activator.CreateInstance(t, true);
            foreach (string key in v.Keys) SetMember(obj, key, v[key], root);
            return obj;
        }
    }
}
