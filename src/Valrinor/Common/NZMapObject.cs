/*
 * Wraps a string-keyed dictionary and reads entries from it, either as plain objects or converted
 * to a requested type through dictionary extension methods. Only subclasses can write, through
 * setAttribute, and ToString serializes the whole dictionary as JSON.
 */
using System;
using System.Collections.Generic;

namespace Valrinor.Common
{

    public class NZMapObject
    {
        /// <summary>
        /// Never null after construction; both constructors assign a dictionary.
        /// </summary>
        protected Dictionary<string, object> m_dic = null;

        public NZMapObject()
		{
            m_dic = new Dictionary<string, object>();
		}
		
		/// <summary>
		/// A non-null dictionary is kept by reference, so changes made through this object and
		/// through the caller's dictionary affect the same data.
		/// </summary>
		public NZMapObject (Dictionary<string, object> dic)
		{
			if(dic != null) {
                m_dic = dic;
			} else {
                m_dic = new Dictionary<string, object>();
			}
		}
		
		public Dictionary<string, object> dictionary { get { return m_dic; } }

        /// <summary>
        /// Returns null both for a missing key and for a stored null value; a null key makes
        /// ContainsKey throw, which is logged and also yields null.
        /// </summary>
        public object getAttribute(string key) {
            try {
                if (m_dic.ContainsKey(key)) {
                    return m_dic[key];
                }
            } catch (Exception e) {
                NZDebug.Exception (e);
            }
            return null;
        }

        /// <summary>
        /// Each typed overload returns whatever the matching m_dic extension method returns.
        /// </summary>
        public bool getAttribute(string key, ref int attribute) {
            return m_dic.GetAsInt32(key, ref attribute);
        }

        public bool getAttribute(string key, ref string attribute) {
            return m_dic.GetAsString(key, ref attribute);
        }
        
        public bool getAttribute(string key, ref long attribute) {
            return m_dic.GetAsLong(key, ref attribute);
        }
        
        public bool getAttribute(string key, ref float attribute) {
            return m_dic.GetAsFloat(key, ref attribute);
        }
        
        public bool getAttribute(string key, ref double attribute) {
            return m_dic.GetAsDouble(key, ref attribute);
        }

        public bool getAttribute(string key, out int[] attribute) {
            return m_dic.GetAsIntArray(key, out attribute);
        }

        public bool getAttribute(string key, out string[] attribute) {
            return m_dic.GetAsStringArray(key, out attribute);
        }

        public bool getAttribute(string key, out Dictionary<string, object> attribute) {
            return m_dic.GetAsDictionary(key, out attribute);
        }

        public bool getAttribute (string key, out Dictionary <string, object>[] attribute) {
            return m_dic.GetAsArrDictionary(key, out attribute);
        }

		/// <summary>
		/// Adds or replaces the value for key; a null key throws, which is logged and returns
		/// false.
		/// </summary>
		protected bool setAttribute(string key, object attribute) {
			try {
                m_dic[key] = attribute;
				return true;
			} catch (Exception e) {
                NZDebug.Exception (e);
			}
			return false;
		}
		
		/// <summary>
		/// Returns null when serialization fails.
		/// </summary>
		public override string ToString() {			
            return NZJson.ObjectToJson(dictionary);
		}
	}
}
