// Stand-in for JsonFx's serialization rules, given to Newtonsoft.Json: public fields and public read-write properties.
using System;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace JsonFx.Json
{
    /// <summary>Objects carry their public instance fields and public read-write properties; private members
    /// and computed (get-only) properties stay out. Engine structs (Vector3, Color...) carry their fields only.</summary>
    class JsonFxContract : DefaultContractResolver
    {
        internal static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            ContractResolver = new JsonFxContract(),
            NullValueHandling = NullValueHandling.Include,
            MissingMemberHandling = MissingMemberHandling.Ignore,
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            DateParseHandling = DateParseHandling.None,
            DateTimeZoneHandling = DateTimeZoneHandling.RoundtripKind,
            Converters = { new JsonFxUntyped() },
        };

        protected override List<MemberInfo> GetSerializableMembers(Type objectType)
        {
            var members = new List<MemberInfo>();
            const BindingFlags flags = BindingFlags.Public | BindingFlags.Instance;
            foreach (FieldInfo field in objectType.GetFields(flags))
                if (!field.IsInitOnly) members.Add(field);
            bool engineStruct = objectType.IsValueType && objectType.Namespace != null && objectType.Namespace.StartsWith("UnityEngine");
            if (!engineStruct)
                foreach (PropertyInfo property in objectType.GetProperties(flags))
                    if (property.GetIndexParameters().Length == 0 && property.GetGetMethod() != null && property.GetSetMethod() != null)
                        members.Add(property);
            return members;
        }
    }
}
