// Stand-in for JsonFx.Json (not served): the writing that JsonUtil calls, handed to Newtonsoft.Json.
using Newtonsoft.Json;

namespace JsonFx.Json
{
    public class JsonWriter
    {
        /// <summary>
        /// Writes public fields and properties by name, in one line.
        /// </summary>
        public static string Serialize(object value)
        {
            return JsonConvert.SerializeObject(value, JsonFxSettings.Settings);
        }
    }
}
