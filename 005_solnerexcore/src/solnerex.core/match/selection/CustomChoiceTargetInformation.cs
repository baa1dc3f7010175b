using JsonFx.Json;

namespace solnerex.core.match.selection
{
    /// A target that is one of the options the server names.
    public class CustomChoiceTargetInformation : TargetInformation
    {
        /// The name of the choice (its dialog's title key).
        [JsonName("name")]
        public string Name;

        [JsonName("choices")]
        public string[] Choices;
    }
}
