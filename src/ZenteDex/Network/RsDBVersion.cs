/*
 * Declares VersionAttribute, which tags a class with a version number and an optional Target type,
 * and RsDBVersion, a base class whose helpers read that attribute back by reflection and copy
 * fields from another object through RsNetFunction.CopyTo.
 */
using UnityEngine;
using System;
using Newtonsoft.Json;

/*
 * Class        RsDBVersion  
 * Comment      데이터 베이스 버전관리 어트리뷰트
 */

namespace ZenteDex.Network
{
    [AttributeUsage(AttributeTargets.Class)]
    public class VersionAttribute : Attribute
    {
        public VersionAttribute(int version)
        {
            this.Version = version;
        }

        public VersionAttribute(int version, Type type)
        {
            this.Version = version;
            Target = type;
        }

        public int Version
        {
            get;
            private set;
        }

        public Type Target
        {
            get;
            private set;
        }
    }

    public class RsDBVersion
    {
        /// <summary>
        /// Defaults to 1 and is kept apart from GetVersion's result, which comes from the
        /// attribute.
        /// </summary>
        public int      _version        = 1;

        public RsDBVersion()
        {
        }

        public void CopyFrom<T>(T src)
        {
            RsNetFunction.CopyTo(this, src);
        }

        public int GetVersion()
        {
            // Reads the first custom attribute of the runtime type, inherited ones included; the
            // static overloads pass false and see only attributes declared on the given type.
            object[] attributes = base.GetType().GetCustomAttributes(true);

            VersionAttribute attr = attributes[0] as VersionAttribute;

            return attr.Version;
        }

        static public int GetVersion(System.Type type)
        {
            object[] attributes = type.GetCustomAttributes(false);

            VersionAttribute attr = attributes[0] as VersionAttribute;

            return attr.Version;
        }

        static public System.Type GetTarget(System.Type type)
        {
            object[] attributes = type.GetCustomAttributes(false);

            VersionAttribute attr = attributes[0] as VersionAttribute;

            return attr.Target;
        }
    }
}
