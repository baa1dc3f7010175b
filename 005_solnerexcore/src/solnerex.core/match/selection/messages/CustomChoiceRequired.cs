using JsonFx.Json;
using solnerex.core.data.JSON;

namespace solnerex.core.match.selection.messages
{
    /// The server asks the player to pick one of the options it names.
    [SolnerexJsonMessage(false)]
    public class CustomChoiceRequired : SelectionMessage
    {
        [JsonName("choices")]
        public string[] Choices;

        [JsonName("mayCancel")]
        public bool MayCancel;
    }
}
