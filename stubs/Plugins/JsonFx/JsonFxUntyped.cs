// Stand-in for JsonFx's reading of a value whose member is typed object: a number is an int when it fits (else a
// long or a double), an array is a typed array of its items' common type (int[] for [1, 2]), else object[], and an
// object is a Dictionary<string, object>.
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

        public override object ReadJson(Newtonsoft.Json.JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            return Value(JToken.Load(reader));
        }

        public override void WriteJson(Newtonsoft.Json.JsonWriter writer, object value, JsonSerializer serializer) { throw new NotSupportedException(); }

        static object Value(JToken token)
        {
            switch (token.Type)
            {
                case JTokenType.Integer:
                    long n = token.Value<long>();
                    return n >= int.MinValue && n <= int.MaxValue ? (object)(int)n : n;
                case JTokenType.Array:
                    var items = new List<object>();
                    Type common = null;
                    foreach (var item in token)
                    {
                        object v = Value(item);
                        items.Add(v);
                        Type t = v == null ? null : v.GetType();
                        common = items.Count == 1 ? t : (common == t ? common : null);
                    }
                    var array = Array.CreateInstance(common ?? typeof(object), items.Count);
                    for (int i = 0; i < items.Count; i++) array.SetValue(items[i], i);
                    return array;
                case JTokenType.Object:
                    var map = new Dictionary<string, object>();
                    foreach (var p in (JObject)token) map[p.Key] = Value(p.Value);
                    return map;
                default:
                    return ((JValue)token).Value;
            }
        }
    }
}
