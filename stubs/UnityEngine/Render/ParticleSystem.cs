// Stand-in for the Unity engine (UnityEngine.ParticleSystem): a system keeps its settings and its play
// state (it plays for its duration on the game clock unless it loops); no particle is made.
using System;

namespace UnityEngine
{
    public enum ParticleSystemStopBehavior { StopEmittingAndClear = 0, StopEmitting = 1 }

    public sealed class ParticleSystem : Component
    {
        bool m_Playing;
        bool m_Paused;
        float m_StartTime;
        float m_PausedAt;

        // The settings module: a view onto its system, as in Unity.
        public struct MainModule
        {
            readonly ParticleSystem m_System;
            internal MainModule(ParticleSystem system) { m_System = system; }
            public float duration { get { return m_System.m_Duration; } set { m_System.m_Duration = value; } }
            public bool loop { get { return m_System.m_Loop; } set { m_System.m_Loop = value; } }
            public float startDelayMultiplier { get { return m_System.m_StartDelay; } set { m_System.m_StartDelay = value; } }
        }

        public struct EmissionModule
        {
            readonly ParticleSystem m_System;
            internal EmissionModule(ParticleSystem system) { m_System = system; }
            public bool enabled { get { return m_System.m_EmissionEnabled; } set { m_System.m_EmissionEnabled = value; } }
        }

        float m_Duration = 5f;
        bool m_Loop = true;
        bool m_PlayOnAwake = true;
        float m_StartDelay;
        float m_StartLifetime = 5f;
        Color m_StartColor = Color.white;
        float m_SimulationSpeed = 1f;
        bool m_EmissionEnabled = true;

        public MainModule main { get { return new MainModule(this); } }
        public EmissionModule emission { get { return new EmissionModule(this); } }

        // The old (Unity 5.x) direct settings.
        public float duration { get { return m_Duration; } }
        public float startDelay { get { return m_StartDelay; } set { m_StartDelay = value; } }
        public Color startColor { get { return m_StartColor; } set { m_StartColor = value; } }
        public float playbackSpeed { get { return m_SimulationSpeed; } set { m_SimulationSpeed = value; } }

        float Now { get { return Time.time; } }

        public float time
        {
            get { return m_Playing ? ((m_Paused ? m_PausedAt : Now) - m_StartTime) * m_SimulationSpeed : 0f; }
            set { m_StartTime = (m_Paused ? m_PausedAt : Now) - value / (m_SimulationSpeed > 0f ? m_SimulationSpeed : 1f); }
        }

        // Playing until its delay, duration and the last particles' lifetime have gone by, unless it loops.
        public bool isPlaying
        {
            get
            {
                if (!m_Playing || m_Paused) return false;
                if (m_Loop) return true;
                if (time < m_StartDelay + m_Duration + m_StartLifetime) return true;
                m_Playing = false;
                return false;
            }
        }
        public bool IsAlive() { return IsAlive(true); }
        /// <summary>
        /// withChildren is ignored and the answer is only the play state here; Unity's IsAlive also
        /// looks at child systems and stays true while particles that were already emitted are
        /// still alive.
        /// </summary>
        public bool IsAlive(bool withChildren) { return isPlaying; }

        ParticleSystem[] Family(bool withChildren)
        {
            return withChildren ? GetComponentsInChildren<ParticleSystem>() : new ParticleSystem[] { this };
        }

        // Unity starts a system with playOnAwake when its object awakes.
        internal override void EngineAwake()
        {
            if (m_PlayOnAwake) Play(false);
        }

        public void Play() { Play(true); }
        public void Play(bool withChildren)
        {
            foreach (ParticleSystem p in Family(withChildren))
            {
                if (p.m_Paused) { p.m_Paused = false; p.m_StartTime += p.Now - p.m_PausedAt; continue; }
                if (p.isPlaying) continue;
                p.m_Playing = true;
                p.m_StartTime = p.Now;
            }
        }
        public void Stop() { Stop(true); }
        public void Stop(bool withChildren) { Stop(withChildren, ParticleSystemStopBehavior.StopEmitting); }
        /// <summary>
        /// stopBehavior is ignored here, so both behaviours end play at once. In Unity,
        /// StopEmitting lets live particles run out their lifetime, and IsAlive stays true until
        /// they are gone.
        /// </summary>
        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior)
        {
            foreach (ParticleSystem p in Family(withChildren)) { p.m_Playing = false; p.m_Paused = false; }
        }
    }
}
