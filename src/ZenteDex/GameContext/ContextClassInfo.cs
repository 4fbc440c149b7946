/*
 * Records, for one context type, a map from member names to member types that ContextUtills fills
 * through AddMember and callers read back as parallel name and type arrays.
 */
using System;
using System.Linq;
using UnityEngine;

using EZData;

namespace ZenteDex.GameContext
{
    public class ContextClassInfo
    {
        System.Type myType;

        System.Collections.Generic.Dictionary<string, System.Type> MemberDic = new System.Collections.Generic.Dictionary<string, System.Type>();

        public ContextClassInfo(System.Type type)
        {
            myType = type;
        }

        /// <summary>
        /// A repeated name keeps its first type and only logs an error.
        /// </summary>
        public void AddMember( string name, System.Type type )
        {
            if (MemberDic.ContainsKey(name) == false)
            {
                MemberDic.Add(name, type);
            }
            else
            {
                Debug.LogError("ContextClassInfo.AddMember Failed!!!  Type = " + myType + " Member Name = " + name);
            }
        }

        /// <summary>
        /// Keys and Values enumerate in the same order, so index i of MemberNames and MemberTypes
        /// describes one member.
        /// </summary>
        public string[] MemberNames
        {
            get { return MemberDic.Keys.ToArray(); }
        }

        public Type[]   MemberTypes
        {
            get {  return MemberDic.Values.ToArray(); }
        }

        public Type      MyType
        {
            get { return myType; }
        }
    }
}
