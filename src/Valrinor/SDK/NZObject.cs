using System;
using System.Collections.Generic;
using Valrinor.Common;

namespace Valrinor.SDK
{
    /// <summary>
    /// Base of the SDK's data objects: a key/value map read through typed properties. The map is
    /// kept by reference when one is given, so the object and its source share their entries.
    /// </summary>
    [Serializable]
    public class NZObject<TKey, TValue>
    {
        private Dictionary<TKey, TValue> _dictionary;

        public NZObject()
        {
            _dictionary = new Dictionary<TKey, TValue>();
        }

        public NZObject(Dictionary<TKey, TValue> dictionary)
        {
            _dictionary = dictionary ?? new Dictionary<TKey, TValue>();
        }

        /// <summary>
        /// A missing key reads as the default value; writing adds or replaces the entry.
        /// </summary>
        public TValue this[TKey key]
        {
            get
            {
                TValue value;
                _dictionary.TryGetValue(key, out value);
                return value;
            }
            set { _dictionary[key] = value; }
        }

        public bool ContainsKey(TKey key)
        {
            return _dictionary.ContainsKey(key);
        }

        public bool TryGetValue(TKey key, out TValue value)
        {
            return _dictionary.TryGetValue(key, out value);
        }

        public bool Remove(TKey key)
        {
            return _dictionary.Remove(key);
        }

        public int Count
        {
            get { return _dictionary.Count; }
        }

        public ICollection<TKey> Keys
        {
            get { return _dictionary.Keys; }
        }

        public Dictionary<TKey, TValue> GetDictionary()
        {
            return _dictionary;
        }

        public override string ToString()
        {
            return NZJson.ObjectToJson(_dictionary);
        }
    }
}
