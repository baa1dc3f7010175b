/*
 * Joins Newtonsoft and JsonFx: Newtonsoft finds the nested object, while the message body itself
 * is read and written by JsonFx, so the JsonName names on message fields apply. On reading, the
 * class is chosen by the type property; on writing, that property holds the short class name.
 */
using System;
using JsonFx.Json;
using Newtonsoft.Json.Linq;
using NewtonsoftReader = Newtonsoft.Json.JsonReader;
using NewtonsoftWriter = Newtonsoft.Json.JsonWriter;

namespace solnerex.core.data.JSON
{
    /// Reads and writes a message held inside another as {"type": class name, ...}, as the session does messages.
    public sealed class TypedMessageConverter : Newtonsoft.Json.JsonConverter
    {
        public override bool CanConvert(Type objectType) { return true; }

        public override object ReadJson(NewtonsoftReader reader, Type objectType, object existingValue, Newtonsoft.Json.JsonSerializer serializer)
        {
            var json = JToken.ReadFrom(reader);
            // A JSON null gives null; a type name that is not recognised throws instead of falling
            // back to some class.
            if (json.Type == JTokenType.Null) return null;
            var name = (string)json["type"];
            Type type;
            if (!ReflectionTypeInitializer.TryGetJsonType(name, out type))
            {
                throw new Newtonsoft.Json.JsonSerializationException("Unknown message type " + name);
            }
            return JsonReader.Deserialize(json.ToString(), type);
        }

        public override void WriteJson(NewtonsoftWriter writer, object value, Newtonsoft.Json.JsonSerializer serializer)
        {
            var json = JObject.Parse(JsonWriter.Serialize(value));
            // AddFirst puts type ahead of the other fields; the name carries no namespace.
            json.AddFirst(new JProperty("type", value.GetType().Name));
            json.WriteTo(writer);
        }
    }
}
