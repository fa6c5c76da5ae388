// Stand-in for JsonFx.Json (JsonFx 1.x JsonReader/JsonWriter, not served by a registry): hands on to Newtonsoft.Json.
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace JsonFx.Json
{
    public class JsonReader
    {
        // Fills public fields and properties by name; unknown keys are skipped; enums by name as JsonFx writes them.
        internal static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            DateParseHandling = DateParseHandling.None,
            Converters = { new StringEnumConverter() },
        };

        public static T Deserialize<T>(string value)
        {
            return JsonConvert.DeserializeObject<T>(value, Settings);
        }

        public static object Deserialize(string value, Type type)
        {
            return JsonConvert.DeserializeObject(value, type, Settings);
        }
    }

    public class JsonWriter
    {
        public static string Serialize(object value)
        {
            return JsonConvert.SerializeObject(value, JsonReader.Settings);
        }
    }
}
