// Stand-in for the Unity engine (UnityEngine AudioSource, AudioClip): sources keep their
// settings and play state (a clip plays for its length on the unscaled game clock); no sound is made.
using System;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        internal AudioClip() { frequency = 44100; channels = 1; }

        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }
        public float length { get { return frequency > 0 ? (float)samples / frequency : 0f; } }
    }

    public sealed class AudioSource : Behaviour
    {
        bool m_Playing;
        bool m_Paused;
        float m_StartTime;
        float m_PausedAt;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;

        // Sound runs on its own clock: Time.timeScale does not slow it.
        float Now { get { return Time.unscaledTime; } }
        float Duration { get { return clip != null && pitch > 0f ? clip.length / pitch : 0f; } }

        // Plays while enabled and active, until a non-looping clip's length has gone by.
        public bool isPlaying
        {
            get
            {
                if (!m_Playing || m_Paused || clip == null || !isActiveAndEnabled) return false;
                if (loop) return true;
                if (Now - m_StartTime < Duration) return true;
                m_Playing = false;
                return false;
            }
        }

        // Unity starts a source with playOnAwake when its object awakes.
        internal override void EngineAwake()
        {
            if (playOnAwake && clip != null) Play();
        }

        public void Play()
        {
            m_Playing = clip != null;
            m_Paused = false;
            m_StartTime = Now;
        }
        public void Stop() { m_Playing = false; m_Paused = false; }
        public void Pause()
        {
            if (!m_Playing || m_Paused) return;
            m_Paused = true;
            m_PausedAt = Now;
        }
        public void UnPause()
        {
            if (!m_Paused) return;
            m_Paused = false;
            m_StartTime += Now - m_PausedAt;
        }
    }
}
