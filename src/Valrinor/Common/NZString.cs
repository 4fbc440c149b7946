/*
 * Builds bracketed, comma-separated text from a list or a dictionary, using each element's
 * ToString.
 */
using System.Collections.Generic;

namespace Valrinor.Common
{
    internal class NZString
    {
        public static string GetStringFromList<T>(List<T> fromList)
        {
            // A null list gives an empty string, but an empty list gives "[]"; a list of 1, 2, 3
            // becomes "[1,2,3]".
            if (fromList == null)
                return string.Empty;

            string outString = string.Empty;

            foreach (T item in fromList)
            {
                if (string.IsNullOrEmpty(outString))
                {
                    outString += item.ToString();
                }
                else
                {
                    outString += "," + item.ToString();
                }
            }

            return "["+outString+"]";
        }

        public static string GetStringFromDictionary<T1, T2>(Dictionary<T1, T2> fromDic)
        {
            if (fromDic == null)
                return string.Empty;

            string outString = string.Empty;

            foreach (KeyValuePair<T1, T2> item in fromDic)
            {
                // Keys are quoted and values are not, so a map of a to 1 and b to 2 becomes
                // {"a":1,"b":2}; a null value throws.
                string _string = "\"" + item.Key.ToString() + "\":" + item.Value.ToString();
                if (string.IsNullOrEmpty(outString))
                {
                    outString += _string;
                }
                else
                {
                    outString += "," + _string;
                }
            }

            return "{" + outString + "}";
        }
    }
}
