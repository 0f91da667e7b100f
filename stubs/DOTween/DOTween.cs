// Stand-in for the DOTween tween library: tweens, sequences and the hidden component that
// advances every running tween each frame (linear, no eases).
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public abstract class Tween
    {
        public TweenCallback onComplete;
        internal object m_target;
        internal float m_duration;
        internal float m_elapsed;   // time played, for a running tween
        internal float m_start;     // place in its sequence, for a nested one
        internal bool m_done;       // completed or killed

        // Shows the tween at its own time t; true once it is over. The end calls onComplete once;
        // a kill, or a destroyed target, ends it quietly.
        internal bool Goto(float t)
        {
            if (m_target is Object o && o == null) m_done = true;
            if (m_done) return true;
            Render(t);
            if (m_done || t < m_duration) return m_done;
            m_done = true;
            onComplete?.Invoke();
            return true;
        }

        internal abstract void Render(float t);
    }

    public class Tweener : Tween
    {
        private readonly Func<Action<float>> m_startup;
        private Action<float> m_apply;

        // startup reads the start value when the tween first plays and gives the setter for a
        // fraction 0..1 of the way to the end value.
        internal Tweener(object target, float duration, Func<Action<float>> startup)
        {
            m_target = target;
            m_duration = duration;
            m_startup = startup;
        }

        internal override void Render(float t)
        {
            if (m_apply == null) m_apply = m_startup();
            m_apply(t < m_duration ? t / m_duration : 1f);
        }
    }

    public sealed class Sequence : Tween
    {
        internal readonly List<Tween> m_items = new List<Tween>();

        internal void Add(float at, Tween t)
        {
            DOTween.s_running.Remove(t);
            t.m_start = at;
            int i = m_items.Count;
            while (i > 0 && m_items[i - 1].m_start > at) i--;
            m_items.Insert(i, t);
            m_duration = Math.Max(m_duration, at + t.m_duration);
        }

        internal override void Render(float t)
        {
            foreach (Tween item in m_items)
            {
                if (m_done) return;
                if (t >= item.m_start) item.Goto(t - item.m_start);
            }
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> s_running = new List<Tween>();
        private static DOTweenComponent s_component;

        public static Sequence Sequence()
        {
            return Play(new Sequence());
        }

        internal static T Play<T>(T t) where T : Tween
        {
            if (s_component == null)
            {
                GameObject go = new GameObject("[DOTween]");
                Object.DontDestroyOnLoad(go);
                s_component = go.AddComponent<DOTweenComponent>();
            }
            s_running.Add(t);
            return t;
        }

        internal static int Kill(object target)
        {
            List<Tween> killed = s_running.FindAll(t => t.m_target == target);
            foreach (Tween t in killed)
            {
                t.m_done = true;
                s_running.Remove(t);
            }
            return killed.Count;
        }

        internal static void Update(float dt)
        {
            foreach (Tween t in s_running.ToArray())
                if (t.Goto(t.m_elapsed += dt)) s_running.Remove(t);
        }
    }

    internal sealed class DOTweenComponent : MonoBehaviour
    {
        private void Update()
        {
            DOTween.Update(Time.deltaTime);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetTarget<T>(this T t, object target) where T : Tween
        {
            t.m_target = target;
            return t;
        }

        public static Sequence Append(this Sequence s, Tween t)
        {
            s.Add(s.m_duration, t);
            return s;
        }

        public static Sequence Insert(this Sequence s, float atPosition, Tween t)
        {
            s.Add(atPosition, t);
            return s;
        }

        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            s.m_duration += interval;
            return s;
        }

        // The callback is an empty nested sequence at the current end, whose onComplete it is.
        public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
        {
            s.Add(s.m_duration, new Sequence { onComplete = callback });
            return s;
        }
    }
}
