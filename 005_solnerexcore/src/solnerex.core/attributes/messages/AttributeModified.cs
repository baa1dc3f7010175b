/*
 * Tells the client that one attribute of an entity in a game changed; a nested Newtonsoft
 * converter reads the attribute field as a typed attribute from its definition, and writes it back
 * as name and value only.
 */
using JsonFx.Json;
using Newtonsoft.Json.Linq;
using solnerex.core.data.JSON;
using solnerex.core.match;
using JsonConverter = Newtonsoft.Json.JsonConverterAttribute;

namespace solnerex.core.attributes.messages
{
    /// One attribute of an entity takes a new value.
    [SolnerexJsonMessage(false)]
    public class AttributeModified : NetworkMessageEvent, IGameMessage
    {
        [JsonName("gameID")]
        public GameID GameID { get; set; }

        [JsonName("entityID")]
        public EntityID EntityID;

        /// The attribute as the server sends it: {"name": key, "value": v}, typed by its definition.
        [JsonName("attribute"), JsonConverter(typeof(AttributeConverter))]
        public IAttribute Attribute;

        sealed class AttributeConverter : Newtonsoft.Json.JsonConverter
        {
            public override bool CanConvert(System.Type objectType) { return typeof(IAttribute).IsAssignableFrom(objectType); }

            public override object ReadJson(Newtonsoft.Json.JsonReader reader, System.Type objectType, object existingValue, Newtonsoft.Json.JsonSerializer serializer)
            {
                // A JSON null yields no attribute; any other token must be an object with an int
                // name, or loading fails.
                return reader.TokenType == Newtonsoft.Json.JsonToken.Null ? null : AttributeValues.Read(JObject.Load(reader));
            }

            public override void WriteJson(Newtonsoft.Json.JsonWriter writer, object value, Newtonsoft.Json.JsonSerializer serializer)
            {
                var attribute = (IAttribute)value;
                // Only name and value are written, so original and mod are dropped; reading the
                // output back takes the value as original and a default mod.
                serializer.Serialize(writer, new JObject(new JProperty("name", attribute.Name), new JProperty("value", attribute.Value == null ? null : JToken.FromObject(attribute.Value))));
            }
        }
    }
}
