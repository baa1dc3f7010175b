/*
 * Holds one reward (type, amount, flavor) and reads it from JSON through Newtonsoft, choosing the
 * concrete class from the object's "type" field. The JsonName attributes name the fields for
 * JsonFx. Writing through this converter is not supported.
 */
using System;
using System.Linq;
using JsonFx.Json;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace solnerex.core.products
{
    /// One reward of an offer (a chest, archetypes, currency...), read as the subclass its "type" names.
    [Newtonsoft.Json.JsonConverter(typeof(RewardDefinition.TypeReader))]
    public class RewardDefinition
    {
        [JsonName("rewardType")]
        public string RewardType;

        [JsonName("rewardAmount")]
        public int RewardAmount;

        /// The server's note of what kind of reward of its type this is.
        [JsonName("flavor")]
        public string Flavor;

        public override string ToString()
        {
            return string.Format("[{0}: {1} x{2}]", GetType().Name, RewardType, RewardAmount);
        }

        sealed class TypeReader : Newtonsoft.Json.JsonConverter
        {
            public override bool CanWrite { get { return false; } }

            /// <summary>
            /// Subclasses of RewardDefinition are read through this converter too.
            /// </summary>
            public override bool CanConvert(Type objectType) { return typeof(RewardDefinition).IsAssignableFrom(objectType); }

            public override object ReadJson(Newtonsoft.Json.JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                if (reader.TokenType == JsonToken.Null) return null;
                var json = JObject.Load(reader);
                var name = (string)json["type"];
                // Only this assembly's types are searched, for a non-abstract class whose short
                // name equals "type" and that can stand in for the requested type. A missing or
                // unmatched name falls back to objectType itself.
                var type = name == null ? null : typeof(RewardDefinition).Assembly.GetTypes()
                    .FirstOrDefault(t => t.Name == name && objectType.IsAssignableFrom(t) && !t.IsAbstract);
                // The chosen type needs a public parameterless constructor.
                var reward = Activator.CreateInstance(type ?? objectType);
                // Newtonsoft matches the JSON properties to the public fields by name, ignoring
                // case. The JsonFx JsonName attributes play no part here.
                serializer.Populate(json.CreateReader(), reward);
                return reward;
            }

            public override void WriteJson(Newtonsoft.Json.JsonWriter writer, object value, JsonSerializer serializer)
            {
                throw new NotSupportedException();
            }
        }
    }
}
