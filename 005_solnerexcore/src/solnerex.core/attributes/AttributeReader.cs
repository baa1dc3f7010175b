using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace solnerex.core.attributes
{
    /// Reads an attribute as the server sends it in messages, {"name": key, "value": v}, typed by its definition.
    public sealed class AttributeReader : JsonConverter
    {
        public override bool CanWrite { get { return false; } }

        public override bool CanConvert(System.Type objectType) { return objectType == typeof(IAttribute); }

        public override object ReadJson(JsonReader reader, System.Type objectType, object existingValue, JsonSerializer serializer)
        {
            return reader.TokenType == JsonToken.Null ? null : AttributeValues.Read(JObject.Load(reader));
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            throw new System.NotSupportedException();
        }
    }
}
