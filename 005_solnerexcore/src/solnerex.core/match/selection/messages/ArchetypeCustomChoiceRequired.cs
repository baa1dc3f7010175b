using JsonFx.Json;
using solnerex.core.attributes;
using solnerex.core.data.JSON;

namespace solnerex.core.match.selection.messages
{
    /// The server asks the player to pick one of several cards that exist only in the choice (each given by its
    /// attributes), for an entity of the game.
    [SolnerexJsonMessage(false)]
    public class ArchetypeCustomChoiceRequired : SelectionMessage
    {
        [JsonName("buttons")]
        public MutableAttributes[] Buttons;

        [JsonName("sourceEntity")]
        public EntityID SourceEntity;

        [JsonName("mayCancel")]
        public bool MayCancel;
    }
}
