// Stand-in for JsonFx's reading of a value into an object-typed member: a whole number as int (long past its
// range), a fraction as double, an array as an array of its items' common type (int[] for [1, 2]), an object
// as Dictionary<string, object>.
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace JsonFx.Json
{
    class JsonFxUntyped : JsonConverter
    {
        public override bool CanConvert(Type objectType) { return objectType == typeof(object); }
        public override bool CanWrite { get { return false; } }
        public override void WriteJson(Newtonsoft.Json.JsonWriter writer, object value, JsonSerializer serializer) { throw new NotSupportedException(); }

        public override object ReadJson(Newtonsoft.Json.JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            return Value(JToken.Load(reader));
        }

        static object Value(JToken token)
        {
            switch (token.Type)
            {
                case JTokenType.Integer:
                    long l = token.Value<long>();
                    return l >= int.MinValue && l <= int.MaxValue ? (object)(int)l : l;
                case JTokenType.Float: return token.Value<double>();
                case JTokenType.Array:
                    var items = new List<object>();
                    Type common = null;
                    foreach (JToken t in token)
                    {
                        object item = Value(t);
                        items.Add(item);
                        Type type = item == null ? typeof(object) : item.GetType();
                        common = common == null || common == type ? type : typeof(object);
                    }
                    Array array = Array.CreateInstance(common ?? typeof(object), items.Count);
                    for (int i = 0; i < items.Count; i++) array.SetValue(items[i], i);
                    return array;
                case JTokenType.Object:
                    var dict = new Dictionary<string, object>();
                    foreach (JProperty p in ((JObject)token).Properties()) dict[p.Name] = Value(p.Value);
                    return dict;
                default: return ((JValue)token).Value;
            }
        }
    }
}
