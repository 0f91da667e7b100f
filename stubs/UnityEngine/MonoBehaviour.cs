// Stand-in for the Unity engine: MonoBehaviour, coroutines and the frame driver (Engine, the host's part).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool m_started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine(this, routine);
            Engine.s_coroutines.Add(c);
            c.Step();
            return c;
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_owner;
        internal Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        internal bool m_done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { m_owner = owner; m_stack.Push(routine); }

        // Runs to the next yield; a yielded IEnumerator runs nested, a yielded Coroutine is waited for.
        internal void Step()
        {
            while (!m_done)
            {
                if (m_stack.Count == 0) { m_done = true; return; }
                IEnumerator top = m_stack.Peek();
                if (top.Current is Coroutine wait && !wait.m_done) return;
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); m_done = true; return; }
                if (!more) { m_stack.Pop(); continue; }
                if (top.Current is IEnumerator nested) { m_stack.Push(nested); continue; }
                if (top.Current is Coroutine w && !w.m_done) return;
                if (top.Current is Coroutine) continue;
                return;
            }
        }
    }

    // Host's part (Unity has no such class): drives frames and holds the scene's objects.
    public static class Engine
    {
        internal static List<GameObject> s_roots = new List<GameObject>();
        internal static List<Behaviour> s_behaviours = new List<Behaviour>();
        internal static List<Coroutine> s_coroutines = new List<Coroutine>();
        internal static List<Object> s_destroyQueue = new List<Object>();
        static Dictionary<(Type, string, int), MethodInfo> s_messages = new Dictionary<(Type, string, int), MethodInfo>();

        /// <summary>The scene's root objects, DontDestroyOnLoad ones included.</summary>
        public static IReadOnlyList<GameObject> Roots { get { return s_roots; } }

        /// <summary>Runs frames for that many seconds of game time.</summary>
        public static void Run(float seconds)
        {
            int frames = Mathf.Max(1, Mathf.RoundToInt(seconds / Time.deltaTime));
            for (int i = 0; i < frames; i++) Step();
        }

        /// <summary>One frame: Start, Update, coroutines, engine components, triggers, OnGUI, destroys, scene loads.</summary>
        public static void Step()
        {
            Behaviour[] live = s_behaviours.ToArray();
            foreach (Behaviour b in live)
                if (b is MonoBehaviour m && !m.m_started && Runs(m)) { m.m_started = true; Send(m, "Start"); }
            // Unlike in Unity, FixedUpdate and LateUpdate are never sent, and trigger messages
            // come after Update rather than from a physics step before it.
            foreach (Behaviour b in live) if (b is MonoBehaviour m && m.m_started && Runs(m)) Send(m, "Update");
            foreach (Coroutine c in s_coroutines.ToArray())
            {
                if (!c.m_owner || !c.m_owner.gameObject.activeInHierarchy) c.m_done = true;
                c.Step();
            }
            s_coroutines.RemoveAll(c => c.m_done);
            foreach (Behaviour b in live)
                if (Runs(b))
                {
                    try { b.EngineTick(); }
                    catch (Exception e) { Debug.LogException(e); }
                }
            Collider.CheckTriggers();
            // Unity calls OnGUI once for each GUI event, often several times a frame; here it is
            // sent once a frame.
            foreach (Behaviour b in s_behaviours.ToArray()) if (b is MonoBehaviour m && m.m_started && Runs(m)) Send(m, "OnGUI");
            DestroyQueued();
            SceneManagement.SceneManager.Tick();
            Input.EndFrame();
        }

        static bool Runs(Behaviour b) { return !b.m_destroyed && b.enabled && b.gameObject.activeInHierarchy; }

        internal static void DestroyQueued()
        {
            while (s_destroyQueue.Count > 0)
            {
                Object[] queue = s_destroyQueue.ToArray();
                s_destroyQueue.Clear();
                foreach (Object o in queue) DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object o)
        {
            if (o.m_destroyed) return;
            if (o is GameObject go)
            {
                if (go.activeInHierarchy) HierarchyActivation(go, false);
                foreach (Transform c in go.transform.m_children.ToArray()) DestroyNow(c.gameObject);
                foreach (Component c in go.m_components.ToArray()) DestroyNow(c);
                if (go.transform.m_parent != null) go.transform.m_parent.m_children.Remove(go.transform);
                s_roots.Remove(go);
                go.m_destroyed = true;
            }
            else if (o is Component c)
            {
                // A Transform destroyed on its own is skipped without a word here, where Unity
                // refuses it with an error.
                if (c is Transform && !c.gameObject.m_destroyed && !c.gameObject.m_destroyQueued) return;
                if (c is Behaviour b)
                {
                    if (b.m_enabledCalled) SetEnabled(b, false);
                    if (b.m_awoken) Send(b, "OnDestroy");
                    s_behaviours.Remove(b);
                }
                c.gameObject.m_components.Remove(c);
                c.m_destroyed = true;
            }
            else o.m_destroyed = true;
        }

        // Awake (once) and OnEnable for a component whose object is active in the hierarchy.
        internal static void Activate(Component c)
        {
            if (!(c is Behaviour b) || c.m_destroyed) return;
            if (!b.m_awoken)
            {
                b.m_awoken = true;
                s_behaviours.Add(b);
                Send(b, "Awake");
            }
            if (b.enabled && !b.m_enabledCalled && b.gameObject.activeInHierarchy) SetEnabled(b, true);
        }

        internal static void SetEnabled(Behaviour b, bool on)
        {
            b.m_enabledCalled = on;
            Send(b, on ? "OnEnable" : "OnDisable");
        }

        // The object went active (or inactive) in the hierarchy: its active children follow.
        internal static void HierarchyActivation(GameObject go, bool on)
        {
            foreach (Component c in go.m_components.ToArray())
            {
                if (on) Activate(c);
                else if (c is Behaviour b && b.m_enabledCalled) SetEnabled(b, false);
            }
            foreach (Transform t in go.transform.m_children.ToArray())
                if (t.gameObject.m_activeSelf) HierarchyActivation(t.gameObject, on);
        }

        internal static MethodInfo FindMessage(Type type, string name, int args)
        {
            if (s_messages.TryGetValue((type, name, args), out MethodInfo found)) return found;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(flags))
                    if (m.Name == name && (args < 0 ? m.GetParameters().Length <= 1 : m.GetParameters().Length == args)) { found = m; break; }
            s_messages[(type, name, args)] = found;
            return found;
        }

        // Calls a message by name on a component (private ones too); an exception is logged and the frame goes on.
        internal static void Send(Component c, string name, object arg = null)
        {
            if (!(c is MonoBehaviour)) return;
            MethodInfo m = FindMessage(c.GetType(), name, arg == null ? 0 : 1);
            if (m == null) return;
            // The return value is dropped, so an IEnumerator Start is not run as a coroutine,
            // unlike in Unity.
            try { m.Invoke(c, arg == null ? null : new[] { arg }); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }
    }
}
