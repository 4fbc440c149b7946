// Stand-in for the Unity engine (UnityEngine AudioSource, AudioClip, AudioListener): sources keep their
// settings and play state (a clip plays for its length on the unscaled game clock); no sound is made.
using System;

namespace UnityEngine
{
    public enum AudioRolloffMode { Logarithmic = 0, Linear = 1, Custom = 2 }

    public enum AudioDataLoadState { Unloaded = 0, Loading = 1, Loaded = 2, Failed = 3 }

    public sealed class AudioClip : Object
    {
        float[] m_Data = new float[0];

        internal AudioClip() { frequency = 44100; channels = 1; }

        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }
        public float length { get { return frequency > 0 ? (float)samples / frequency : 0f; } }
        public AudioDataLoadState loadState { get { return AudioDataLoadState.Loaded; } }
        public bool preloadAudioData { get { return true; } }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            AudioClip c = new AudioClip();
            c.name = name;
            c.samples = lengthSamples;
            c.channels = Math.Max(1, channels);
            c.frequency = frequency;
            c.m_Data = new float[lengthSamples * c.channels];
            return c;
        }

        public bool LoadAudioData() { return true; }
        public bool UnloadAudioData() { return true; }

        public bool GetData(float[] data, int offsetSamples)
        {
            int start = offsetSamples * channels;
            for (int i = 0; i < data.Length && start + i < m_Data.Length; i++) data[i] = m_Data[start + i];
            return true;
        }

        public bool SetData(float[] data, int offsetSamples)
        {
            int start = offsetSamples * channels;
            for (int i = 0; i < data.Length && start + i < m_Data.Length; i++) m_Data[start + i] = data[i];
            return true;
        }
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
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public int priority { get; set; } = 128;
        public float spatialBlend { get; set; }
        public float panStereo { get; set; }
        public float minDistance { get; set; } = 1f;
        public float maxDistance { get; set; } = 500f;
        public AudioRolloffMode rolloffMode { get; set; }
        public bool ignoreListenerPause { get; set; }
        public bool ignoreListenerVolume { get; set; }
        public bool bypassEffects { get; set; }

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

        public float time
        {
            get
            {
                if (!m_Playing || clip == null) return 0f;
                float t = ((m_Paused ? m_PausedAt : Now) - m_StartTime) * pitch;
                return loop && clip.length > 0f ? t % clip.length : Math.Min(t, clip.length);
            }
            set { m_StartTime = (m_Paused ? m_PausedAt : Now) - value / (pitch > 0f ? pitch : 1f); }
        }

        public int timeSamples
        {
            get { return clip != null ? (int)(time * clip.frequency) : 0; }
            set { if (clip != null && clip.frequency > 0) time = (float)value / clip.frequency; }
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
        public void Play(ulong delay) { Play(); }
        public void PlayDelayed(float delay) { Play(); m_StartTime += delay; }
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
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

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
    }

    public sealed class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }
}
