// Stand-in for the Unity engine (UnityEngine): Animator keeping its state, parameters and play time (no clips).
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal string m_name;
        internal float m_time;

        public float normalizedTime { get { return m_time; } }
        public bool IsName(string name) { return name == m_name; }
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> m_params = new Dictionary<string, bool>();
        private string m_state;
        private float m_start_time;
        private float m_start_normalized;

        public float speed { get; set; } = 1f;

        public void Play(string stateName) { Play(stateName, -1, 0f); }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            m_state = stateName;
            m_start_time = Time.time;
            m_start_normalized = normalizedTime;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            // Normalized time here is the start value plus elapsed game seconds times speed, with
            // no clip length, so 1 means one second at speed 1; in Unity it counts whole passes of
            // the state's clip.
            return new AnimatorStateInfo { m_name = m_state, m_time = m_start_normalized + (Time.time - m_start_time) * speed };
        }

        public void SetTrigger(string name) { m_params[name] = true; }
        public void SetBool(string name, bool value) { m_params[name] = value; }
        public bool GetBool(string name) { return m_params.TryGetValue(name, out bool v) && v; }
    }
}
