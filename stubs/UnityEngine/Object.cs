// Stand-in for the Unity engine: Object, GameObject, Component, Behaviour and the serialization attributes.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        /// <summary>
        /// Unity's attribute also takes two or three types; this stub takes one.
        /// </summary>
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    public class Object
    {
        [NonSerialized] internal bool m_destroyed;
        [NonSerialized] internal bool m_destroyQueued;
        [NonSerialized] string m_name = "";

        public string name
        {
            get { return this is Component c ? c.gameObject.name : m_name; }
            set { if (this is Component c) c.gameObject.name = value; else m_name = value; }
        }

        /// <summary>
        /// This gives the short type name, as in "Cube (GameObject)", where Unity writes the full
        /// one, as in "Cube (UnityEngine.GameObject)".
        /// </summary>
        public override string ToString() { return name + " (" + GetType().Name + ")"; }
        public override bool Equals(object other) { return other is Object o ? this == o : (other == null && !this); }
        public override int GetHashCode() { return base.GetHashCode(); }

        public static bool operator ==(Object a, Object b)
        {
            bool an = (object)a == null || a.m_destroyed, bn = (object)b == null || b.m_destroyed;
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return (object)o != null && !o.m_destroyed; }

        public static void Destroy(Object obj)
        {
            if (obj && !obj.m_destroyQueued) { obj.m_destroyQueued = true; Engine.s_destroyQueue.Add(obj); }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // For a child object this stub keeps its whole root across loads, where Unity's call
            // works only on root objects and warns otherwise.
            if (go != null) go.transform.root.gameObject.m_dontDestroy = true;
        }

        public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Instantiate(original, null, null); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Cloner.Instantiate(original, parent, null); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return (T)Cloner.Instantiate(original, parent, (position, rotation));
        }
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal List<Component> m_components = new List<Component>();
        [NonSerialized] internal bool m_activeSelf = true;
        [NonSerialized] internal bool m_isAsset;
        [NonSerialized] internal bool m_dontDestroy;
        [NonSerialized] internal Transform m_transform;

        public string tag = "Untagged";

        public GameObject(string name) : this(name, false) { }
        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (Type t in components) AddComponent(t);
        }

        // Host's part: an asset object (a loaded prefab) is never in the scene and gets no messages.
        internal GameObject(string name, bool asset, bool rect = false)
        {
            this.name = name;
            m_isAsset = asset;
            m_transform = rect ? new RectTransform() : new Transform();
            m_transform.m_gameObject = this;
            m_components.Add(m_transform);
            if (!asset) Engine.s_roots.Add(this);
        }

        public Transform transform { get { return m_transform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return m_activeSelf; } }
        public bool activeInHierarchy
        {
            get { return m_activeSelf && !m_isAsset && (m_transform.parent == null || m_transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// An undefined tag just gives false here, where Unity logs an error that the tag is not
        /// defined.
        /// </summary>
        public bool CompareTag(string t) { return tag == t; }

        public void SetActive(bool value)
        {
            if (m_activeSelf == value) return;
            bool was = activeInHierarchy;
            m_activeSelf = value;
            if (was != activeInHierarchy) Engine.HierarchyActivation(this, !was);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            Component c = type == typeof(RectTransform) ? null : (Component)Activator.CreateInstance(type, true);
            if (c == null)
            {
                // A RectTransform replaces the plain Transform, as Unity does.
                RectTransform rt = new RectTransform();
                rt.m_gameObject = this;
                rt.CopyFrom(m_transform);
                m_components[0] = rt;
                m_transform = rt;
                return rt;
            }
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(rc.m_Type0) == null) AddComponent(rc.m_Type0);
            c.m_gameObject = this;
            m_components.Add(c);
            if (activeInHierarchy) Engine.Activate(c);
            return c;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_components) if (type.IsInstanceOfType(c) && !c.m_destroyed) return c;
            return null;
        }
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public T[] GetComponents<T>() { return m_transform.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return m_transform.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return m_transform.GetComponentsInChildren<T>(includeInactive); }

        public void SendMessage(string methodName, object value)
        {
            bool found = false;
            foreach (Component c in m_components.ToArray())
            {
                // Inactive objects still get the message in this stub, while Unity sends none to
                // them.
                if (!(c is MonoBehaviour) || c.m_destroyed) continue;
                MethodInfo m = Engine.FindMessage(c.GetType(), methodName, value == null ? -1 : 1);
                if (m == null) continue;
                found = true;
                try { m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { value }); }
                catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            }
            if (!found) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public static GameObject Find(string name)
        {
            string[] parts = name.TrimStart('/').Split('/');
            foreach (GameObject root in Engine.s_roots.ToArray())
            {
                if (!root.activeInHierarchy || root.m_destroyed) continue;
                if (parts.Length > 1 || name.StartsWith("/"))
                {
                    if (root.name != parts[0]) continue;
                    Transform t = parts.Length == 1 ? root.transform : root.transform.Find(name.TrimStart('/').Substring(parts[0].Length + 1));
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                    continue;
                }
                GameObject found = FindDeep(root.transform, name);
                if (found != null) return found;
            }
            return null;
        }

        static GameObject FindDeep(Transform t, string name)
        {
            if (!t.gameObject.activeSelf) return null;
            if (t.name == name) return t.gameObject;
            foreach (Transform c in t.m_children)
            {
                GameObject g = FindDeep(c, name);
                if (g != null) return g;
            }
            return null;
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject m_gameObject;

        public GameObject gameObject { get { return m_gameObject; } }
        public Transform transform { get { return m_gameObject.m_transform; } }

        public Component GetComponent(Type type) { return m_gameObject.GetComponent(type); }
        public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in m_gameObject.m_components) if (c is T t && !c.m_destroyed) list.Add(t);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> list = new List<T>();
            Collect(transform, includeInactive, list);
            return list.ToArray();
        }

        static void Collect<T>(Transform t, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !t.gameObject.activeSelf) return;
            list.AddRange(t.GetComponents<T>());
            foreach (Transform c in t.m_children) Collect(c, includeInactive, list);
        }

    }

    public class Behaviour : Component
    {
        bool m_enabled = true;
        [NonSerialized] internal bool m_awoken;
        [NonSerialized] internal bool m_enabledCalled;

        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled == value) return;
                m_enabled = value;
                if (m_awoken && m_gameObject.activeInHierarchy) Engine.SetEnabled(this, value);
            }
        }

        public bool isActiveAndEnabled { get { return m_enabled && m_gameObject != null && m_gameObject.activeInHierarchy; } }

        // Host's part: what the engine does for this component each frame after Update.
        internal virtual void EngineTick() { }
    }
}
