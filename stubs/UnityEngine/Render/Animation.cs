// Stand-in for the Unity engine (UnityEngine Animator, RuntimeAnimatorController, AnimatorStateInfo):
// an animator records, per layer, which state it was asked to cross-fade to; nothing is animated.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
    }

    public struct AnimatorStateInfo
    {
        internal int m_FullPath;

        public int fullPathHash { get { return m_FullPath; } }
    }

    public class Animator : Behaviour
    {
        Dictionary<int, AnimatorStateInfo> m_States = new Dictionary<int, AnimatorStateInfo>();

        // A copy made by Instantiate starts from the same states, held on its own.
        internal override void AfterClone()
        {
            m_States = new Dictionary<int, AnimatorStateInfo>(m_States);
        }

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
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
            m_States[Math.Max(0, layer)] = s;
        }

        void Enter(int layer, string stateName, float normalizedTime)
        {
            int dot = stateName.LastIndexOf('.');
            Enter(layer, StringToHash(stateName), StringToHash(dot >= 0 ? stateName.Substring(dot + 1) : stateName), normalizedTime);
        }
        public void CrossFade(string stateName, float transitionDuration, int layer, float normalizedTime) { Enter(layer, stateName, normalizedTime); }
        public void CrossFade(int stateNameHash, float transitionDuration, int layer, float normalizedTime) { Enter(layer, stateNameHash, stateNameHash, normalizedTime); }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            AnimatorStateInfo s;
            m_States.TryGetValue(layerIndex, out s);
            return s;
        }
    }
}
