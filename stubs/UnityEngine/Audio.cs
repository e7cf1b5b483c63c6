// Stand-in for the Unity engine (UnityEngine): AudioSource and AudioListener (no sound; play state follows game time).
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        private float m_play_until = -1f;
        private bool m_paused;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get; set; } = 1f;
        public bool mute { get; set; }

        public bool isPlaying { get { return !m_paused && m_play_until >= 0f && (loop || Time.time < m_play_until); } }

        public void Play()
        {
            if (clip == null) return;
            m_paused = false;
            m_play_until = Time.time + clip.length;
        }

        public void Stop() { m_play_until = -1f; m_paused = false; }
        public void Pause() { m_paused = true; }
        /// <summary>
        /// This does nothing here and leaves isPlaying unchanged, where Unity plays the clip once
        /// alongside whatever the source is already playing.
        /// </summary>
        public void PlayOneShot(AudioClip c) { }
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }
}
