/*
 * Converts between JSON text and objects, parsing with MiniJSON and writing with Newtonsoft.Json;
 * both directions log any exception and return null.
 */
using System; 
using Newtonsoft.Json;

namespace Valrinor.Common
{
    internal class NZJson
    {
        public static Type JsonToObject<Type>(string json) where Type : class
        {
            try
            {
                // Also returns null when the parsed value is not of the requested class, such as a
                // JSON array requested as a dictionary.
                return Valrinor.Common.MiniJSON.Json.Deserialize(json) as Type;
            }
            catch (Exception e)
            {
                NZDebug.Exception(e);
                return null;
            }
        }

        public static string ObjectToJson(object obj)
        {
            try
            {
                return JsonConvert.SerializeObject(obj);
            }
            catch (Exception e)
            {
                NZDebug.Exception(e);
                return null;
            }
        }
    }
}
