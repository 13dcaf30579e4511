// Stand-in for JsonFx.Json (not served): the reading that JsonUtil calls, handed to Newtonsoft.Json.
using Newtonsoft.Json;

namespace JsonFx.Json
{
    public class JsonReader
    {
        /// <summary>
        /// Fills public fields and properties by name; members the text lacks keep their defaults.
        /// Values of type object come out as Dictionary&lt;string, object&gt;, arrays (typed when their
        /// items share a type, else object[]), int, long,
        /// double, string, bool or null.
        /// </summary>
        public static T Deserialize<T>(string value)
        {
            return JsonConvert.DeserializeObject<T>(value, JsonFxSettings.Settings);
        }
    }
}
