using System;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace solnerex.core.draft.serialization
{
    /// Reads a draft state or sub-state as the concrete subclass its "type" names.
    public sealed class SubclassReader : JsonConverter
    {
        public override bool CanWrite { get { return false; } }

        public override bool CanConvert(Type objectType) { return true; }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null) return null;
            var json = JObject.Load(reader);
            var name = (string)json["type"];
            var type = objectType.Assembly.GetTypes().FirstOrDefault(t => t.Name == name && objectType.IsAssignableFrom(t) && !t.IsAbstract);
            if (type == null)
            {
                throw new JsonSerializationException(string.Format("No {0} is named {1}", objectType.Name, name));
            }
            var value = Activator.CreateInstance(type);
            serializer.Populate(json.CreateReader(), value);
            return value;
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }
    }
}
