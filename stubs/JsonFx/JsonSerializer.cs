// Stand-in for JsonFx.Json's reader and writer, handing on to Newtonsoft.Json: public fields and properties,
// under their [JsonName], leaving out [JsonIgnore]; enums are written by name.
using System;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;

namespace JsonFx.Json
{
    public static class JsonWriter
    {
        public static string Serialize(object value) { return JsonConvert.SerializeObject(value, JsonFxContract.Settings); }
    }

    public static class JsonReader
    {
        public static T Deserialize<T>(string json) { return JsonConvert.DeserializeObject<T>(json, JsonFxContract.Settings); }
        public static object Deserialize(string json, Type type) { return JsonConvert.DeserializeObject(json, type, JsonFxContract.Settings); }
    }

    sealed class JsonFxContract : DefaultContractResolver
    {
        internal static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            ContractResolver = new JsonFxContract { IgnoreSerializableAttribute = true },
            Converters = { new StringEnumConverter() },
            NullValueHandling = NullValueHandling.Ignore,
        };

        protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
        {
            var property = base.CreateProperty(member, memberSerialization);
            var name = member.GetCustomAttribute<JsonNameAttribute>(true);
            if (name != null) property.PropertyName = name.Name;
            if (member.GetCustomAttribute<JsonIgnoreAttribute>(true) != null) property.Ignored = true;
            return property;
        }
    }
}
