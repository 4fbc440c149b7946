/*
 * Reads typed values out of the nested Dictionary<string, object> and List<object> trees a JSON
 * parser produces. Every public reader first goes through TryGet, which treats a null dictionary,
 * a null key, a missing key and a null value alike as absent. The array readers then go through
 * TryGetList, which also rejects a value that is not a List<object>. Scalars are converted with
 * Convert, so a numeric string or a boxed double also succeeds, and any conversion exception
 * becomes a false return instead of escaping.
 */
using System;
using System.Collections.Generic;

namespace Valrinor.Common
{
    /// <summary>
    /// Typed reads from a JSON-shaped dictionary. Each returns false, leaving the target as it was
    /// (or null for out arrays), when the key is missing or its value does not convert.
    /// </summary>
    public static class NZDictionaryExtension
    {
        public static bool GetAsInt32(this Dictionary<string, object> dic, string key, ref int value)
        {
            object raw;
            if (!TryGet(dic, key, out raw)) { return false; }
            // Convert.ToInt32 rounds a fractional number to the nearest integer with ties to even,
            // so 2.5 gives 2 and 3.5 gives 4. A value outside the Int32 range throws
            // OverflowException, which ends as false with value untouched.
            try { value = Convert.ToInt32(raw); return true; }
            catch (Exception) { return false; }
        }

        public static bool GetAsLong(this Dictionary<string, object> dic, string key, ref long value)
        {
            object raw;
            if (!TryGet(dic, key, out raw)) { return false; }
            try { value = Convert.ToInt64(raw); return true; }
            catch (Exception) { return false; }
        }

        public static bool GetAsFloat(this Dictionary<string, object> dic, string key, ref float value)
        {
            object raw;
            if (!TryGet(dic, key, out raw)) { return false; }
            try { value = Convert.ToSingle(raw); return true; }
            catch (Exception) { return false; }
        }

        public static bool GetAsDouble(this Dictionary<string, object> dic, string key, ref double value)
        {
            object raw;
            if (!TryGet(dic, key, out raw)) { return false; }
            try { value = Convert.ToDouble(raw); return true; }
            catch (Exception) { return false; }
        }

        public static bool GetAsString(this Dictionary<string, object> dic, string key, ref string value)
        {
            object raw;
            if (!TryGet(dic, key, out raw)) { return false; }
            // Nothing is converted here: only a value that already is a string succeeds. For a
            // number under the key, the as cast runs first and sets value to null before the
            // method returns false.
            value = raw as string;
            return value != null;
        }

        public static bool GetAsIntArray(this Dictionary<string, object> dic, string key, out int[] value)
        {
            value = null;
            List<object> list;
            if (!TryGetList(dic, key, out list)) { return false; }
            try
            {
                // The array is built in a local and assigned only after every element has
                // converted. A null element converts to 0, while an element such as "x" throws, so
                // the method returns false with value still null.
                int[] result = new int[list.Count];
                for (int i = 0; i < list.Count; ++i) { result[i] = Convert.ToInt32(list[i]); }
                value = result;
                return true;
            }
            catch (Exception) { return false; }
        }

        public static bool GetAsStringArray(this Dictionary<string, object> dic, string key, out string[] value)
        {
            value = null;
            List<object> list;
            if (!TryGetList(dic, key, out list)) { return false; }
            string[] result = new string[list.Count];
            // Unlike the int reader, every element is accepted: a null stays null and anything
            // else becomes its ToString text, so the number 5 comes out as "5".
            for (int i = 0; i < list.Count; ++i) { result[i] = list[i] == null ? null : list[i].ToString(); }
            value = result;
            return true;
        }

        public static bool GetAsDictionary(this Dictionary<string, object> dic, string key, out Dictionary<string, object> value)
        {
            value = null;
            object raw;
            if (!TryGet(dic, key, out raw)) { return false; }
            value = raw as Dictionary<string, object>;
            return value != null;
        }

        public static bool GetAsArrDictionary(this Dictionary<string, object> dic, string key, out Dictionary<string, object>[] value)
        {
            value = null;
            List<object> list;
            if (!TryGetList(dic, key, out list)) { return false; }
            Dictionary<string, object>[] result = new Dictionary<string, object>[list.Count];
            for (int i = 0; i < list.Count; ++i)
            {
                // One element that is not a dictionary, null included, fails the whole read; value
                // stays null because result is published only after the loop.
                result[i] = list[i] as Dictionary<string, object>;
                if (result[i] == null) { return false; }
            }
            value = result;
            return true;
        }

        private static bool TryGet(Dictionary<string, object> dic, string key, out object raw)
        {
            raw = null;
            if (dic == null || key == null) { return false; }
            // A key that is present with a null value reports false, the same as a missing key.
            return dic.TryGetValue(key, out raw) && raw != null;
        }

        private static bool TryGetList(Dictionary<string, object> dic, string key, out List<object> list)
        {
            object raw;
            list = null;
            if (!TryGet(dic, key, out raw)) { return false; }
            list = raw as List<object>;
            return list != null;
        }
    }
}
