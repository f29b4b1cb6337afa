// Stand-in for JsonFx's JsonWriter: writes an object as JSON through Newtonsoft.Json with JsonFx's rules.
using Newtonsoft.Json;

namespace JsonFx.Json
{
    public class JsonWriter
    {
        /// <summary>Nulls are written; enums as numbers; DateTime as an ISO 8601 string.</summary>
        public static string Serialize(object value)
        {
            return JsonConvert.SerializeObject(value, JsonFxContract.Settings);
        }
    }
}
