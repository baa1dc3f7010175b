/*
 * Tells the client that an attribute of an entity in a game is gone; the nested converter maps the
 * int key on the wire to its registered definition and back again.
 */
using JsonFx.Json;
using Newtonsoft.Json.Linq;
using solnerex.core.data.JSON;
using solnerex.core.match;
using JsonConverter = Newtonsoft.Json.JsonConverterAttribute;

namespace solnerex.core.attributes.messages
{
    /// An entity loses one of its attributes (named by its key).
    [SolnerexJsonMessage(false)]
    public class AttributeRemoved : NetworkMessageEvent, IGameMessage
    {
        [JsonName("gameID")]
        public GameID GameID { get; set; }

        [JsonName("entityID")]
        public EntityID EntityID;

        [JsonName("attributeName"), JsonConverter(typeof(DefinitionConverter))]
        public IAttributeDefinition AttributeName;

        sealed class DefinitionConverter : Newtonsoft.Json.JsonConverter
        {
            public override bool CanConvert(System.Type objectType) { return typeof(IAttributeDefinition).IsAssignableFrom(objectType); }

            public override object ReadJson(Newtonsoft.Json.JsonReader reader, System.Type objectType, object existingValue, Newtonsoft.Json.JsonSerializer serializer)
            {
                IAttributeDefinition definition;
                // A null token and an unregistered key both read as null, so handlers must expect
                // a null AttributeName; the lookup needs AttributeDefinitions.Initialize to have
                // run.
                return reader.TokenType == Newtonsoft.Json.JsonToken.Null || !AttributeDefinitions.TryGet(JToken.Load(reader).Value<int>(), out definition) ? null : definition;
            }

            public override void WriteJson(Newtonsoft.Json.JsonWriter writer, object value, Newtonsoft.Json.JsonSerializer serializer)
            {
                // Writes only the key, the inverse of the read.
                writer.WriteValue(((IAttributeDefinition)value).Key);
            }
        }
    }
}
