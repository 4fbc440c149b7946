/*
 * Exposes the public fields of a subclass as an IDictionary keyed by field name, using reflection
 * on the runtime type each time a member is read. Enumeration goes through PropertyEnumerator,
 * which copies every field name and value when GetEnumerator is called, so later field changes are
 * not seen by an enumeration already in progress. The mutating members accept calls but change
 * nothing, and Contains always reports false.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Collections.Generic;

namespace Valrinor.Common
{
    internal class NZObjectDictionary : IDictionary
    {
        class PropertyEnumerator : IDictionaryEnumerator
        {
            public PropertyEnumerator(object obj)
            {
                FieldInfo[] fields = obj.GetType().GetFields();
                int count = fields.Length;
                items = new DictionaryEntry[count];

                for (int i = 0; i < count; ++i)
                {
                    items[i] = new DictionaryEntry(fields[i].Name, fields[i].GetValue(obj));
                }
            }

            private DictionaryEntry[] items;
            /// <summary>
            /// -1 places the enumerator before the first entry, so MoveNext must be called before
            /// Current is read.
            /// </summary>
            private int position = -1;

            public DictionaryEntry Entry
            {
                get { return (DictionaryEntry)Current; }
            }

            /// <summary>
            /// Key and Value index the array directly, so outside the valid range they throw
            /// IndexOutOfRangeException rather than the InvalidOperationException that Current
            /// gives.
            /// </summary>
            public object Key
            {
                get { return items[position].Key; }
            }

            public object Value
            {
                get { return items[position].Value; }
            }

            /// <summary>
            /// With two fields, calls return true, true, then false, leaving position at 2; further
            /// calls keep moving position past the end and keep returning false.
            /// </summary>
            public bool MoveNext()
            {
                ++position;
                return position < items.Length;
            }

            public void Reset()
            {
                position = -1;
            }

            object IEnumerator.Current
            {
                get { return Current; }
            }

            public object Current
            {
                get
                {
                    try
                    {
                        return items[position];
                    }
                    catch (IndexOutOfRangeException)
                    {
                        throw new InvalidOperationException();
                    }
                }
            }
        }

        public void Clear()
        {
        }

        public void Add(object key, object value)
        {
        }

        public bool Contains(object key)
        {
            return false;
        }

        public void Remove(object key)
        {
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public bool IsFixedSize
        {
            get { return false; }
        }

        /// <summary>
        /// The key must be a string naming a public field: another key type fails the cast, and an
        /// unknown name makes GetField return null, which then throws on GetValue. Assignment is
        /// ignored.
        /// </summary>
        public object this[object key]
        {
            get { return GetType().GetField((string)key).GetValue(this); }
            set { }
        }

        /// <summary>
        /// Keys and Values build a new list on every read, in the order GetFields returns the
        /// fields.
        /// </summary>
        public ICollection Keys
        {
            get
            {
                List<string> names = new List<string>();
                foreach (FieldInfo info in GetType().GetFields())
                    names.Add(info.Name);
                return names;
            }
        }

        public ICollection Values
        {
            get
            {
                List<object> values = new List<object>();
                foreach (FieldInfo info in GetType().GetFields())
                    values.Add(info.GetValue(this));
                return values;
            }
        }

        public bool IsSynchronized
        {
            get { return false; }
        }

        public object SyncRoot
        {
            get { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Counts every public field found by reflection, which matches the number of entries the
        /// enumerator yields.
        /// </summary>
        public int Count
        {
            get { return GetType().GetFields().Length; }
        }

        public void CopyTo(Array array, int index)
        {
            throw new NotSupportedException();
        }

        System.Collections.IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public IDictionaryEnumerator GetEnumerator()
        {
            return new PropertyEnumerator(this);
        }
    }
}
