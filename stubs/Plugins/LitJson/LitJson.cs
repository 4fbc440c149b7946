// Stand-in for LitJson, the part that src/LitJson/LitJsonTypes.cs lacks: JsonData (a read JSON value,
// indexed by name or position), JsonMapper.ToObject (text to JsonData, or to an object of a given
// type by its public fields and properties), and the JsonWriter / IJsonWrapper names the delegates use.
using System;
using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json.Linq;

namespace LitJson
{
    public enum JsonType
    {
        None,
        Object,
        Array,
        String,
        Int,
        Long,
        Double,
        Boolean
    }

    public interface IJsonWrapper
    {
    }

    public class JsonException : Exception
    {
        public JsonException(string message) : base(message) { }
    }

    public class JsonData : IJsonWrapper
    {
        JsonType type;
        object value;
        Dictionary<string, JsonData> members;
        List<JsonData> items;

        public JsonData() { }

        void Set(JsonType t, object v) { type = t; value = v; }

        public JsonData this[string name]
        {
            get
            {
                // An uninitialised (None) JsonData throws here too, whereas LitJson first turns it
                // into an empty object.
                if (type != JsonType.Object) throw new InvalidOperationException("JsonData is not an object");
                return members[name];
            }
        }

        internal static JsonData FromToken(JToken token)
        {
            JsonData d = new JsonData();
            // A JSON null, or any token type not listed below, is left as a None JsonData, whereas
            // LitJson gives null for a JSON null.
            switch (token.Type)
            {
                case JTokenType.Object:
                    d.type = JsonType.Object;
                    d.members = new Dictionary<string, JsonData>();
                    foreach (JProperty p in ((JObject)token).Properties()) d.members[p.Name] = FromToken(p.Value);
                    break;
                case JTokenType.Array:
                    d.type = JsonType.Array;
                    d.items = new List<JsonData>();
                    foreach (JToken item in (JArray)token) d.items.Add(FromToken(item));
                    break;
                case JTokenType.String: d.Set(JsonType.String, (string)token); break;
                case JTokenType.Boolean: d.Set(JsonType.Boolean, (bool)token); break;
                case JTokenType.Integer:
                    long l = (long)token;
                    if (l >= int.MinValue && l <= int.MaxValue) d.Set(JsonType.Int, (int)l);
                    else d.Set(JsonType.Long, l);
                    break;
                case JTokenType.Float: d.Set(JsonType.Double, (double)token); break;
            }
            return d;
        }

        public override string ToString()
        {
            switch (type)
            {
                case JsonType.String: return (string)value;
                case JsonType.Int: return ((int)value).ToString(CultureInfo.InvariantCulture);
                case JsonType.Long: return ((long)value).ToString(CultureInfo.InvariantCulture);
                case JsonType.Double: return ((double)value).ToString(CultureInfo.InvariantCulture);
                case JsonType.Boolean: return (bool)value ? "True" : "False";
                case JsonType.Object: return "JsonData object";
                case JsonType.Array: return "JsonData array";
            }
            return "Uninitialized JsonData";
        }
    }

    public class JsonWriter
    {
    }

    public class JsonMapper
    {
        public static JsonData ToObject(string json)
        {
            if (json == null) throw new ArgumentNullException("json");
            try
            {
                return JsonData.FromToken(JToken.Parse(json));
            }
            catch (Newtonsoft.Json.JsonException e)
            {
                throw new JsonException(e.Message);
            }
        }

        /// Fills a new object of the given type from the text, member by member (public fields and
        /// properties).
        public static object ToObject(Type type, string json)
        {
            if (type == null) throw new ArgumentNullException("type");
            try
            {
                return Newtonsoft.Json.JsonConvert.DeserializeObject(json, type);
            }
            catch (Newtonsoft.Json.JsonException e)
            {
                throw new JsonException(e.Message);
            }
        }
    }
}
