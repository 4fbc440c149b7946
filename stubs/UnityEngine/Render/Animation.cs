// Stand-in for the Unity engine (UnityEngine Animator, Animation, AnimationClip, AnimationState, WrapMode):
// they record which state or clip was asked for and the parameters set; nothing is animated.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }

    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

    public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }

    public enum AnimatorCullingMode { AlwaysAnimate = 0, CullUpdateTransforms = 1, CullCompletely = 2 }

    public enum AnimatorUpdateMode { Normal = 0, AnimatePhysics = 1, UnscaledTime = 2 }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
    }

    public struct AnimatorStateInfo
    {
        internal int m_FullPath;
        internal int m_Short;
        internal float m_NormalizedTime;
        internal float m_Length;
        internal bool m_Loop;

        public int fullPathHash { get { return m_FullPath; } }
        public int nameHash { get { return m_FullPath; } }
        public int shortNameHash { get { return m_Short; } }
        public float normalizedTime { get { return m_NormalizedTime; } }
        public float length { get { return m_Length; } }
        public float speed { get { return 1f; } }
        public float speedMultiplier { get { return 1f; } }
        public int tagHash { get { return 0; } }
        public bool loop { get { return m_Loop; } }
        public bool IsName(string name) { int h = Animator.StringToHash(name); return h == m_FullPath || h == m_Short; }
        public bool IsTag(string tag) { return false; }
    }

    public class Animator : Behaviour
    {
        Dictionary<int, object> m_Params = new Dictionary<int, object>();
        Dictionary<int, AnimatorStateInfo> m_States = new Dictionary<int, AnimatorStateInfo>();

        // A copy made by Instantiate starts from the same parameters and states, held on its own.
        internal override void AfterClone()
        {
            m_Params = new Dictionary<int, object>(m_Params);
            m_States = new Dictionary<int, AnimatorStateInfo>(m_States);
        }

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public float speed { get; set; } = 1f;
        public bool applyRootMotion { get; set; }
        public AnimatorCullingMode cullingMode { get; set; }
        public AnimatorUpdateMode updateMode { get; set; }
        public bool isInitialized { get { return runtimeAnimatorController != null; } }
        public int layerCount { get { return runtimeAnimatorController != null ? 1 : 0; } }

        // Unity hashes names with CRC-32.
        public static int StringToHash(string name)
        {
            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(name ?? "");
            return (int)ImageCodec.Crc(bytes, 0, bytes.Length);
        }

        void Enter(int layer, int fullPath, int shortName, float normalizedTime)
        {
            AnimatorStateInfo s = new AnimatorStateInfo();
            s.m_FullPath = fullPath;
            s.m_Short = shortName;
            s.m_NormalizedTime = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime;
            m_States[Math.Max(0, layer)] = s;
        }

        void Enter(int layer, string stateName, float normalizedTime)
        {
            int dot = stateName.LastIndexOf('.');
            Enter(layer, StringToHash(stateName), StringToHash(dot >= 0 ? stateName.Substring(dot + 1) : stateName), normalizedTime);
        }

        public void Play(string stateName) { Play(stateName, -1, float.NegativeInfinity); }
        public void Play(string stateName, int layer) { Play(stateName, layer, float.NegativeInfinity); }
        public void Play(string stateName, int layer, float normalizedTime) { Enter(layer, stateName, normalizedTime); }
        public void Play(int stateNameHash) { Play(stateNameHash, -1, float.NegativeInfinity); }
        public void Play(int stateNameHash, int layer) { Play(stateNameHash, layer, float.NegativeInfinity); }
        public void Play(int stateNameHash, int layer, float normalizedTime) { Enter(layer, stateNameHash, stateNameHash, normalizedTime); }

        public void CrossFade(string stateName, float transitionDuration) { CrossFade(stateName, transitionDuration, -1, float.NegativeInfinity); }
        public void CrossFade(string stateName, float transitionDuration, int layer) { CrossFade(stateName, transitionDuration, layer, float.NegativeInfinity); }
        public void CrossFade(string stateName, float transitionDuration, int layer, float normalizedTime) { Enter(layer, stateName, normalizedTime); }
        public void CrossFade(int stateNameHash, float transitionDuration) { CrossFade(stateNameHash, transitionDuration, -1, float.NegativeInfinity); }
        public void CrossFade(int stateNameHash, float transitionDuration, int layer) { CrossFade(stateNameHash, transitionDuration, layer, float.NegativeInfinity); }
        public void CrossFade(int stateNameHash, float transitionDuration, int layer, float normalizedTime) { Enter(layer, stateNameHash, stateNameHash, normalizedTime); }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            AnimatorStateInfo s;
            m_States.TryGetValue(layerIndex, out s);
            return s;
        }
        public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(); }
        public bool IsInTransition(int layerIndex) { return false; }
        public bool HasState(int layerIndex, int stateID) { return m_States.ContainsKey(layerIndex) && m_States[layerIndex].m_FullPath == stateID; }

        T Get<T>(int id, T fallback) { object v; return m_Params.TryGetValue(id, out v) && v is T ? (T)v : fallback; }

        public void SetTrigger(string name) { m_Params[StringToHash(name)] = true; }
        public void SetTrigger(int id) { m_Params[id] = true; }
        public void ResetTrigger(string name) { m_Params[StringToHash(name)] = false; }
        public void ResetTrigger(int id) { m_Params[id] = false; }
        public void SetBool(string name, bool value) { m_Params[StringToHash(name)] = value; }
        public void SetBool(int id, bool value) { m_Params[id] = value; }
        public bool GetBool(string name) { return Get(StringToHash(name), false); }
        public bool GetBool(int id) { return Get(id, false); }
        public void SetFloat(string name, float value) { m_Params[StringToHash(name)] = value; }
        public void SetFloat(int id, float value) { m_Params[id] = value; }
        public float GetFloat(string name) { return Get(StringToHash(name), 0f); }
        public float GetFloat(int id) { return Get(id, 0f); }
        public void SetInteger(string name, int value) { m_Params[StringToHash(name)] = value; }
        public void SetInteger(int id, int value) { m_Params[id] = value; }
        public int GetInteger(string name) { return Get(StringToHash(name), 0); }
        public int GetInteger(int id) { return Get(id, 0); }

        public void Rebind() { m_States.Clear(); }
        public void Update(float deltaTime) { }
    }

    public sealed class AnimationClip : Object
    {
        public float length { get; set; }
        public float frameRate { get; set; } = 60f;
        public WrapMode wrapMode { get; set; }
        public bool legacy { get; set; } = true;
        public bool isLooping { get { return wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong; } }
    }

    public sealed class AnimationState
    {
        internal bool m_Playing;
        internal float m_Start;

        public AnimationClip clip { get; internal set; }
        public string name { get; set; }
        public bool enabled { get; set; }
        public float weight { get; set; } = 1f;
        public WrapMode wrapMode { get; set; }
        public float time { get; set; }
        public float normalizedTime
        {
            get { return length > 0f ? time / length : 0f; }
            set { time = value * length; }
        }
        public float speed { get; set; } = 1f;
        public float length { get { return clip != null ? clip.length : 0f; } }
        public int layer { get; set; }
    }

    public sealed class Animation : Behaviour, IEnumerable
    {
        readonly List<AnimationState> m_States = new List<AnimationState>();

        public AnimationClip clip { get; set; }
        public bool playAutomatically { get; set; } = true;
        public WrapMode wrapMode { get; set; }
        public bool animatePhysics { get; set; }
        public AnimationCullingType cullingType { get; set; }

        AnimationState Find(string name)
        {
            foreach (AnimationState s in m_States) if (s.name == name) return s;
            if (clip != null && clip.name == name) { AddClip(clip, name); return Find(name); }
            return null;
        }

        public AnimationState this[string name] { get { return Find(name); } }

        public void AddClip(AnimationClip clip, string newName)
        {
            RemoveClip(newName);
            AnimationState s = new AnimationState();
            s.clip = clip;
            s.name = newName;
            s.wrapMode = clip != null ? clip.wrapMode : WrapMode.Default;
            m_States.Add(s);
        }
        public void RemoveClip(string clipName) { m_States.RemoveAll(s => s.name == clipName); }
        public void RemoveClip(AnimationClip clip) { m_States.RemoveAll(s => s.clip == clip); }
        public int GetClipCount() { return m_States.Count; }
        public AnimationClip GetClip(string name) { AnimationState s = Find(name); return s != null ? s.clip : null; }

        // A state plays for its clip's length (on the game clock) unless it loops; nothing moves.
        public bool isPlaying
        {
            get
            {
                foreach (AnimationState s in m_States) if (IsPlaying(s)) return true;
                return false;
            }
        }

        bool IsPlaying(AnimationState s)
        {
            if (!s.m_Playing) return false;
            WrapMode w = s.wrapMode != WrapMode.Default ? s.wrapMode : wrapMode;
            if (w == WrapMode.Loop || w == WrapMode.PingPong || w == WrapMode.ClampForever) return true;
            return Time.time - s.m_Start < s.length;
        }

        public bool IsPlaying(string name) { AnimationState s = Find(name); return s != null && IsPlaying(s); }

        public bool Play() { return clip != null && Play(clip.name); }
        public bool Play(PlayMode mode) { return Play(); }
        public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }
        public bool Play(string animation, PlayMode mode)
        {
            AnimationState s = Find(animation);
            if (s == null) return false;
            foreach (AnimationState o in m_States) o.m_Playing = false;
            s.m_Playing = true;
            s.enabled = true;
            s.time = 0f;
            s.m_Start = Time.time;
            return true;
        }
        public void CrossFade(string animation) { Play(animation); }
        public void CrossFade(string animation, float fadeLength) { Play(animation); }
        public void CrossFade(string animation, float fadeLength, PlayMode mode) { Play(animation); }
        public AnimationState PlayQueued(string animation) { Play(animation); return Find(animation); }
        public void Stop() { foreach (AnimationState s in m_States) { s.m_Playing = false; s.enabled = false; } }
        public void Stop(string name) { AnimationState s = Find(name); if (s != null) { s.m_Playing = false; s.enabled = false; } }
        public void Rewind() { }
        public void Rewind(string name) { }
        public void Sample() { }

        public IEnumerator GetEnumerator() { return m_States.GetEnumerator(); }
    }

    public enum AnimationCullingType { AlwaysAnimate = 0, BasedOnRenderers = 1 }
}
