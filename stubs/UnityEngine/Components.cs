// Stand-in for the Unity engine: NavMeshAgent, colliders and triggers, Animator, AudioSource and ParticleSystem.
using System;
using System.Collections.Generic;

namespace UnityEngine.AI
{
    // Moves straight toward its destination at speed each frame, facing where it goes (no navigation mesh).
    public sealed class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float stoppingDistance;
        [NonSerialized] bool m_hasPath;
        [NonSerialized] Vector3 m_destination;

        [field: NonSerialized] public bool isStopped { get; set; }

        public bool SetDestination(Vector3 target)
        {
            m_destination = target;
            m_hasPath = true;
            // This stub always returns true, where Unity's agent returns false when the
            // destination request fails.
            return true;
        }

        internal override void EngineTick()
        {
            if (!m_hasPath || isStopped) return;
            Vector3 pos = transform.position, to = m_destination - pos;
            float left = to.magnitude - stoppingDistance;
            if (left <= 0) { m_hasPath = false; return; }
            Vector3 dir = to / to.magnitude;
            transform.position = pos + dir * Mathf.Min(left, speed * Time.deltaTime);
            Vector3 flat = new Vector3(dir.x, 0, dir.z);
            // The agent faces its heading at once, where Unity's agent turns at most angularSpeed
            // degrees per second.
            if (flat != Vector3.zero) transform.rotation = Quaternion.LookRotation(flat);
        }
    }
}

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        static HashSet<(Collider, Collider)> s_touching = new HashSet<(Collider, Collider)>();

        internal virtual float WorldRadius() { return 0; }

        // After Update: colliders of active objects that start to overlap (one a trigger) get OnTriggerEnter.
        internal static void CheckTriggers()
        {
            List<Collider> all = new List<Collider>();
            foreach (GameObject root in Engine.s_roots.ToArray())
                foreach (Collider c in root.GetComponentsInChildren<Collider>())
                    if (c.enabled) all.Add(c);
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    // Unlike in Unity, neither collider needs a Rigidbody here, and OnTriggerStay
                    // and OnTriggerExit are never sent.
                    if (a.gameObject == b.gameObject || !(a.isTrigger || b.isTrigger)) continue;
                    float r = a.WorldRadius() + b.WorldRadius();
                    if ((a.transform.position - b.transform.position).sqrMagnitude > r * r) continue;
                    now.Add((a, b));
                    if (s_touching.Contains((a, b))) continue;
                    Enter(a, b);
                    Enter(b, a);
                }
            s_touching = now;
        }

        // As in Unity, trigger messages reach disabled MonoBehaviours too.
        static void Enter(Collider self, Collider other)
        {
            if (!self || !other || !self.gameObject.activeInHierarchy) return;
            foreach (Component c in self.gameObject.m_components.ToArray()) Engine.Send(c, "OnTriggerEnter", other);
        }
    }

    public sealed class SphereCollider : Collider
    {
        public float radius = 0.5f;

        /// <summary>
        /// Unity's sphere sits at its center offset; this stub has no center, so the sphere sits at
        /// the transform's position.
        /// </summary>
        internal override float WorldRadius()
        {
            Vector3 s = transform.lossyScale;
            return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
        }
    }

    // The host's part, as the project's prefabs set it: a clip's name, length, loop and events.
    public sealed class AnimationClip : Object
    {
        public float length;
        public bool loop;
        public AnimationEvent[] events = new AnimationEvent[0];
    }

    public sealed class AnimationEvent
    {
        public float time;
        public string functionName;
        public string stringParameter;
    }

    // Plays one clip at a time; each event is sent with SendMessage to this object when its time passes.
    public sealed class Animator : Behaviour
    {
        public AnimationClip[] clips = new AnimationClip[0];
        [NonSerialized] AnimationClip m_clip;
        [NonSerialized] float m_time;
        [NonSerialized] int m_plays;

        public void Play(string stateName) { CrossFadeInFixedTime(stateName, 0); }

        public void CrossFadeInFixedTime(string stateName, float fixedTransitionDuration)
        {
            m_clip = Array.Find(clips, c => c.name == stateName);
            if (m_clip == null) Debug.LogWarning("Animator.GotoState: State could not be found: " + stateName);
            // fixedTransitionDuration is ignored: the new clip starts at once, where Unity blends
            // from the old state over that time.
            m_time = -1e-6f;
            m_plays++;
        }

        internal override void EngineTick()
        {
            if (m_clip == null) return;
            int plays = m_plays;
            float from = m_time, to = m_time + Time.deltaTime;
            while (true)
            {
                foreach (AnimationEvent e in m_clip.events)
                    if (e.time > from && e.time <= to)
                    {
                        gameObject.SendMessage(e.functionName, e.stringParameter);
                        if (plays != m_plays || m_destroyed) return;
                    }
                if (!m_clip.loop || to < m_clip.length || m_clip.length <= 0) break;
                from = -1e-6f; to -= m_clip.length;
            }
            m_time = m_clip.loop ? to : Math.Min(to, m_clip.length);
        }
    }

    // A sound that plays prints "sound: <clip>" on standard output; a muted source prints nothing.
    public sealed class AudioSource : Behaviour
    {
        public bool mute;
        public AudioClip clip;

        public void Play() { Sound(clip); }
        public void PlayOneShot(AudioClip clip) { Sound(clip); }

        void Sound(AudioClip c)
        {
            if (!mute && c != null && isActiveAndEnabled) Console.WriteLine("sound: " + c.name);
        }
    }

    // No particles are simulated.
    public sealed class ParticleSystem : Component
    {
        public void Clear() { }
    }
}
