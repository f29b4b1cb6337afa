// Stand-in for JsonFx's JsonReader: reads JSON into a typed object through Newtonsoft.Json with JsonFx's rules.
using Newtonsoft.Json;

namespace JsonFx.Json
{
    public class JsonReader
    {
        /// <summary>Unknown members are skipped, missing ones keep the defaults of the type's constructor.</summary>
        public static T Deserialize<T>(string value)
        {
            return JsonConvert.DeserializeObject<T>(value, JsonFxContract.Settings);
        }
    }
}
