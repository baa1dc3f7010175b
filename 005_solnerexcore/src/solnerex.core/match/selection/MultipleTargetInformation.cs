using JsonFx.Json;
using JsonProperty = Newtonsoft.Json.JsonPropertyAttribute;
using solnerex.core.data.JSON;

namespace solnerex.core.match.selection
{
    /// What one combatant may target: how many of its targets it takes, among which.
    public class MultipleTargetInformation
    {
        [JsonName("numberToSelect")]
        public int NumberToSelect;

        [JsonName("targets"), JsonProperty(ItemConverterType = typeof(TypedMessageConverter))]
        public TargetInformation[] Targets;
    }
}
