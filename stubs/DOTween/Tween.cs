// Stand-in for DOTween (DG.Tweening): Tween/Tweener, value tweens over game time with ease and loops.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease
    {
        Unset,
        Linear,
        InSine,
        OutSine,
        InOutSine,
        InQuad,
        OutQuad,
        InOutQuad,
    }

    public enum LoopType
    {
        Restart,
        Yoyo,
        Incremental,
    }

    public abstract class Tween
    {
        static readonly List<Tween> s_tweens = new List<Tween>();
        static DOTweenComponent s_updater;

        public object target;

        internal Ease m_ease = Ease.OutQuad;
        internal int m_loops = 1;
        internal LoopType m_loop_type = LoopType.Restart;

        float m_duration;
        float m_elapsed = 0f;
        int m_completed_loops = 0;
        bool m_playing = true;
        bool m_active = true;

        protected Tween(object target, float duration)
        {
            this.target = target;
            m_duration = duration;
            if (s_updater == null)
            {
                GameObject go = new GameObject("[DOTween]");
                Object.DontDestroyOnLoad(go);
                s_updater = go.AddComponent<DOTweenComponent>();
            }
            s_tweens.Add(this);
        }

        public bool IsActive()
        {
            return m_active;
        }

        public bool IsPlaying()
        {
            return m_active && m_playing;
        }

        public void Kill(bool complete = false)
        {
            if (!m_active)
            {
                return;
            }
            if (complete)
            {
                int total = m_loops < 0 ? 1 : System.Math.Max(1, m_loops);
                Apply(total - 1, 1f);
            }
            m_active = false;
            m_playing = false;
            s_tweens.Remove(this);
        }

        /// <summary>
        /// includeDelay is ignored because this stub has no delays, while DOTween replays a set
        /// delay when it is true.
        /// </summary>
        public void Restart(bool includeDelay = true)
        {
            if (!m_active)
            {
                return;
            }
            m_elapsed = 0f;
            m_completed_loops = 0;
            m_playing = true;
            Apply(0, 0f);
        }

        public void Pause()
        {
            m_playing = false;
        }

        public void Play()
        {
            m_playing = m_active;
        }

        internal static void UpdateAll(float dt)
        {
            foreach (Tween t in s_tweens.ToArray())
            {
                t.Step(dt);
            }
        }

        void Step(float dt)
        {
            if (!m_playing)
            {
                return;
            }
            // a tween whose target was destroyed dies with it
            if (target is Object && (Object)target == null)
            {
                Kill(false);
                return;
            }
            int total = m_loops < 0 ? int.MaxValue : System.Math.Max(1, m_loops);
            m_elapsed += dt;
            if (m_duration <= 0f)
            {
                m_completed_loops = total;
            }
            while (m_elapsed >= m_duration && m_completed_loops < total)
            {
                m_elapsed -= m_duration;
                ++m_completed_loops;
            }
            if (m_completed_loops >= total)
            {
                Apply(total - 1, 1f);
                Kill(false);
                return;
            }
            Apply(m_completed_loops, m_elapsed / m_duration);
        }

        void Apply(int loop, float t)
        {
            if (m_loop_type == LoopType.Yoyo && loop % 2 == 1)
            {
                t = 1f - t;
            }
            ApplyFactor(Evaluate(m_ease, Mathf.Clamp01(t)), m_loop_type == LoopType.Incremental ? loop : 0);
        }

        static float Evaluate(Ease ease, float t)
        {
            const float PI = 3.14159265f;
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1f - Mathf.Cos(t * PI * 0.5f);
                case Ease.OutSine: return Mathf.Sin(t * PI * 0.5f);
                case Ease.InOutSine: return -0.5f * (Mathf.Cos(PI * t) - 1f);
                case Ease.InQuad: return t * t;
                case Ease.InOutQuad: return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
                default: return 1f - (1f - t) * (1f - t);
            }
        }

        // factor 0..1 from start to end; loop counts the finished loops of an Incremental tween
        protected abstract void ApplyFactor(float factor, int loop);
    }

    public class Tweener : Tween
    {
        readonly System.Action<float, int> m_setter;

        internal Tweener(object target, float duration, System.Action<float, int> setter) : base(target, duration)
        {
            m_setter = setter;
        }

        protected override void ApplyFactor(float factor, int loop)
        {
            m_setter(factor, loop);
        }
    }

    public class DOTweenComponent : MonoBehaviour
    {
        void Update()
        {
            Tween.UpdateAll(Time.deltaTime);
        }
    }
}
