using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ZenteDex.Network
{
    /// <summary>
    /// Packet helpers: JSON to and from objects, the body dictionary of a request, member-wise and
    /// deep copies, and the network log.
    /// </summary>
    public static partial class RsNetFunction
    {
        /// <summary>
        /// Copy support of the game's objects (the same contract as IRsCopy).
        /// </summary>
        public interface IRsCopy : global::IRsCopy
        {
        }

        /// <summary>
        /// Reading replaces the collections a new object starts with, so a list or dictionary holds
        /// exactly what the JSON holds.
        /// </summary>
        static readonly JsonSerializerSettings readSettings = new JsonSerializerSettings
        {
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            NullValueHandling = NullValueHandling.Include,
            MissingMemberHandling = MissingMemberHandling.Ignore,
        };

        static readonly JsonSerializer readSerializer = JsonSerializer.Create(readSettings);

        static readonly JsonSerializerSettings writeSettings = new JsonSerializerSettings
        {
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
        };

        // ------------------------------------------------------------------
        // JSON

        public static string ToJson(this object obj)
        {
            return ToJson(obj, false);
        }

        public static string ToJson(this object obj, bool indented)
        {
            return JsonConvert.SerializeObject(obj, indented ? Formatting.Indented : Formatting.None, writeSettings);
        }

        /// <summary>
        /// Null or empty text gives the type's default.
        /// </summary>
        public static T ToObject<T>(this string json)
        {
            if (string.IsNullOrEmpty(json))
            {
                return default(T);
            }
            return JsonConvert.DeserializeObject<T>(json, readSettings);
        }

        /// <summary>
        /// Reads an object from a parsed JSON dictionary (as the session gives it); null gives the
        /// type's default.
        /// </summary>
        public static T ToObject<T>(Dictionary<string, object> dic)
        {
            if (dic == null)
            {
                return default(T);
            }
            return JToken.FromObject(dic).ToObject<T>(readSerializer);
        }

        /// <summary>
        /// The request body: the packet's serialized members as a dictionary, with child objects as
        /// dictionaries and collections as lists.
        /// </summary>
        public static Dictionary<string, object> MakeChildObjectDic(object packet)
        {
            if (packet == null)
            {
                return new Dictionary<string, object>();
            }
            JToken token = JToken.Parse(ToJson(packet));
            Dictionary<string, object> dic = FromToken(token) as Dictionary<string, object>;
            return dic ?? new Dictionary<string, object>();
        }

        static object FromToken(JToken token)
        {
            switch (token.Type)
            {
                case JTokenType.Object:
                    {
                        Dictionary<string, object> dic = new Dictionary<string, object>();
                        foreach (JProperty property in ((JObject)token).Properties())
                        {
                            dic[property.Name] = FromToken(property.Value);
                        }
                        return dic;
                    }
                case JTokenType.Array:
                    {
                        List<object> list = new List<object>();
                        foreach (JToken item in (JArray)token)
                        {
                            list.Add(FromToken(item));
                        }
                        return list;
                    }
                case JTokenType.Null:
                case JTokenType.Undefined:
                    return null;
                default:
                    return ((JValue)token).Value;
            }
        }

        // ------------------------------------------------------------------
        // Copies

        /// <summary>
        /// Copies into dest every public field and writable property of source that dest has under
        /// the same name with an assignable type (a field into a property only when it holds a value, so the
        /// property keeps its own default). Objects of different types share what they have
        /// in common. A null on either side copies nothing.
        /// </summary>
        public static void CopyTo(object dest, object source)
        {
            if (dest == null || source == null)
            {
                return;
            }

            Type destType = dest.GetType();
            Type sourceType = source.GetType();
            const BindingFlags flags = BindingFlags.Public | BindingFlags.Instance;

            foreach (FieldInfo sourceField in sourceType.GetFields(flags))
            {
                FieldInfo destField = destType.GetField(sourceField.Name, flags);
                PropertyInfo destByName = destField == null ? destType.GetProperty(sourceField.Name, flags) : null;
                object fieldValue = sourceField.GetValue(source);
                if (destByName != null && destByName.GetSetMethod() != null && destByName.PropertyType.IsAssignableFrom(sourceField.FieldType)
                    && fieldValue != null && !(sourceField.FieldType.IsValueType && fieldValue.Equals(System.Activator.CreateInstance(sourceField.FieldType))))
                {
                    destByName.SetValue(dest, fieldValue, null);
                }
                if (destField == null || destField.IsInitOnly || destField.IsLiteral)
                {
                    continue;
                }
                if (!destField.FieldType.IsAssignableFrom(sourceField.FieldType))
                {
                    continue;
                }
                destField.SetValue(dest, sourceField.GetValue(source));
            }

            foreach (PropertyInfo sourceProperty in sourceType.GetProperties(flags))
            {
                if (!sourceProperty.CanRead || sourceProperty.GetIndexParameters().Length > 0)
                {
                    continue;
                }
                PropertyInfo destProperty = destType.GetProperty(sourceProperty.Name, flags);
                if (destProperty == null || !destProperty.CanWrite || destProperty.GetIndexParameters().Length > 0)
                {
                    continue;
                }
                if (destProperty.GetSetMethod() == null || sourceProperty.GetGetMethod() == null)
                {
                    continue;
                }
                if (!destProperty.PropertyType.IsAssignableFrom(sourceProperty.PropertyType))
                {
                    continue;
                }
                destProperty.SetValue(dest, sourceProperty.GetValue(source, null), null);
            }
        }

        /// <summary>
        /// A new dictionary with each value copied by valueCopy, or else cloned when it is
        /// ICloneable; other values (numbers, strings, ...) are taken as they are.
        /// </summary>
        public static Dictionary<TKey, TValue> DeepCopyDictionary<TKey, TValue>(this Dictionary<TKey, TValue> source, Func<TValue, TValue> valueCopy = null)
        {
            if (source == null)
            {
                return null;
            }
            Dictionary<TKey, TValue> copy = new Dictionary<TKey, TValue>(source.Count, source.Comparer);
            foreach (KeyValuePair<TKey, TValue> pair in source)
            {
                copy.Add(pair.Key, CopyValue(pair.Value, valueCopy));
            }
            return copy;
        }

        public static List<T> DeepCopyList<T>(this List<T> source, Func<T, T> valueCopy = null)
        {
            if (source == null)
            {
                return null;
            }
            List<T> copy = new List<T>(source.Count);
            foreach (T value in source)
            {
                copy.Add(CopyValue(value, valueCopy));
            }
            return copy;
        }

        static T CopyValue<T>(T value, Func<T, T> valueCopy)
        {
            if (value == null)
            {
                return value;
            }
            if (valueCopy != null)
            {
                return valueCopy(value);
            }
            ICloneable cloneable = value as ICloneable;
            if (cloneable != null && !(value is string))
            {
                return (T)cloneable.Clone();
            }
            return value;
        }

        // ------------------------------------------------------------------
        // Log

        public static void LogError(string format, params object[] args)
        {
            UnityEngine.Debug.LogError(args != null && args.Length > 0 ? string.Format(format, args) : format);
        }

        public static void LogWarning(string format, params object[] args)
        {
            UnityEngine.Debug.LogWarning(args != null && args.Length > 0 ? string.Format(format, args) : format);
        }
    }
}
