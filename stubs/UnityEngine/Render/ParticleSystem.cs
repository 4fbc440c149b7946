// Stand-in for the Unity engine (UnityEngine.ParticleSystem): a system keeps its settings and its play
// state (it plays for its duration on the game clock unless it loops); no particle is made.
using System;

namespace UnityEngine
{
    public enum ParticleSystemStopBehavior { StopEmittingAndClear = 0, StopEmitting = 1 }

    public enum ParticleSystemSimulationSpace { Local = 0, World = 1, Custom = 2 }

    public enum ParticleSystemScalingMode { Hierarchy = 0, Local = 1, Shape = 2 }

    public struct ParticleSystemMinMaxCurve
    {
        public float constant { get; set; }
        public float constantMin { get; set; }
        public float constantMax { get; set; }
        public ParticleSystemMinMaxCurve(float constant) { this.constant = constant; constantMin = constant; constantMax = constant; }
        public static implicit operator ParticleSystemMinMaxCurve(float constant) { return new ParticleSystemMinMaxCurve(constant); }
    }

    public struct ParticleSystemMinMaxGradient
    {
        public Color color { get; set; }
        public ParticleSystemMinMaxGradient(Color color) { this.color = color; }
        public static implicit operator ParticleSystemMinMaxGradient(Color color) { return new ParticleSystemMinMaxGradient(color); }
    }

    public sealed class ParticleSystemRenderer : Renderer
    {
    }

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
            public bool playOnAwake { get { return m_System.m_PlayOnAwake; } set { m_System.m_PlayOnAwake = value; } }
            public ParticleSystemMinMaxCurve startDelay { get { return m_System.m_StartDelay; } set { m_System.m_StartDelay = value.constant; } }
            public float startDelayMultiplier { get { return m_System.m_StartDelay; } set { m_System.m_StartDelay = value; } }
            public float startLifetimeMultiplier { get { return m_System.m_StartLifetime; } set { m_System.m_StartLifetime = value; } }
            public ParticleSystemMinMaxCurve startLifetime { get { return m_System.m_StartLifetime; } set { m_System.m_StartLifetime = value.constant; } }
            public ParticleSystemMinMaxCurve startSpeed { get { return m_System.m_StartSpeed; } set { m_System.m_StartSpeed = value.constant; } }
            public ParticleSystemMinMaxCurve startSize { get { return m_System.m_StartSize; } set { m_System.m_StartSize = value.constant; } }
            public ParticleSystemMinMaxGradient startColor { get { return m_System.m_StartColor; } set { m_System.m_StartColor = value.color; } }
            public float simulationSpeed { get { return m_System.m_SimulationSpeed; } set { m_System.m_SimulationSpeed = value; } }
            public ParticleSystemSimulationSpace simulationSpace { get { return m_System.m_Space; } set { m_System.m_Space = value; } }
            public ParticleSystemScalingMode scalingMode { get { return m_System.m_Scaling; } set { m_System.m_Scaling = value; } }
            public int maxParticles { get { return m_System.m_MaxParticles; } set { m_System.m_MaxParticles = value; } }
        }

        public struct EmissionModule
        {
            readonly ParticleSystem m_System;
            internal EmissionModule(ParticleSystem system) { m_System = system; }
            public bool enabled { get { return m_System.m_EmissionEnabled; } set { m_System.m_EmissionEnabled = value; } }
            public ParticleSystemMinMaxCurve rateOverTime { get { return m_System.m_Rate; } set { m_System.m_Rate = value.constant; } }
        }

        float m_Duration = 5f;
        bool m_Loop = true;
        bool m_PlayOnAwake = true;
        float m_StartDelay;
        float m_StartLifetime = 5f;
        float m_StartSpeed = 5f;
        float m_StartSize = 1f;
        Color m_StartColor = Color.white;
        float m_SimulationSpeed = 1f;
        ParticleSystemSimulationSpace m_Space;
        ParticleSystemScalingMode m_Scaling;
        int m_MaxParticles = 1000;
        bool m_EmissionEnabled = true;
        float m_Rate = 10f;

        public MainModule main { get { return new MainModule(this); } }
        public EmissionModule emission { get { return new EmissionModule(this); } }

        // The old (Unity 5.x) direct settings.
        public float duration { get { return m_Duration; } }
        public float startDelay { get { return m_StartDelay; } set { m_StartDelay = value; } }
        public bool loop { get { return m_Loop; } set { m_Loop = value; } }
        public bool playOnAwake { get { return m_PlayOnAwake; } set { m_PlayOnAwake = value; } }
        public float startLifetime { get { return m_StartLifetime; } set { m_StartLifetime = value; } }
        public float startSpeed { get { return m_StartSpeed; } set { m_StartSpeed = value; } }
        public float startSize { get { return m_StartSize; } set { m_StartSize = value; } }
        public Color startColor { get { return m_StartColor; } set { m_StartColor = value; } }
        public float playbackSpeed { get { return m_SimulationSpeed; } set { m_SimulationSpeed = value; } }
        public bool enableEmission { get { return m_EmissionEnabled; } set { m_EmissionEnabled = value; } }
        public float emissionRate { get { return m_Rate; } set { m_Rate = value; } }
        public int maxParticles { get { return m_MaxParticles; } set { m_MaxParticles = value; } }
        public int particleCount { get { return 0; } }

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
        public bool isPaused { get { return m_Playing && m_Paused; } }
        public bool isStopped { get { return !isPlaying && !isPaused; } }
        public bool isEmitting { get { return isPlaying && time < m_StartDelay + m_Duration || (isPlaying && m_Loop); } }
        public bool IsAlive() { return IsAlive(true); }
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
        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior)
        {
            foreach (ParticleSystem p in Family(withChildren)) { p.m_Playing = false; p.m_Paused = false; }
        }
        public void Pause() { Pause(true); }
        public void Pause(bool withChildren)
        {
            foreach (ParticleSystem p in Family(withChildren))
                if (p.m_Playing && !p.m_Paused) { p.m_Paused = true; p.m_PausedAt = p.Now; }
        }
        public void Clear() { Clear(true); }
        public void Clear(bool withChildren) { }
        public void Simulate(float t) { Simulate(t, true, true); }
        public void Simulate(float t, bool withChildren) { Simulate(t, withChildren, true); }
        public void Simulate(float t, bool withChildren, bool restart)
        {
            foreach (ParticleSystem p in Family(withChildren))
            {
                p.m_Playing = true;
                p.m_Paused = true;
                p.m_PausedAt = p.Now;
                p.m_StartTime = restart ? p.Now - t / p.m_SimulationSpeed : p.m_StartTime - t / p.m_SimulationSpeed;
            }
        }
        public void Emit(int count) { }
    }
}
