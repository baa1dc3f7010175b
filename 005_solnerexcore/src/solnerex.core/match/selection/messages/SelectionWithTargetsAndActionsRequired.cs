using JsonFx.Json;
using solnerex.core.data.JSON;

namespace solnerex.core.match.selection.messages
{
    /// The server gives the player priority: an entity to act with, its action and the action's targets (or a pass).
    [SolnerexJsonMessage(false)]
    public class SelectionWithTargetsAndActionsRequired : SelectionMessage
    {
        [JsonName("targetMap")]
        public EntityAction[] TargetMap = new EntityAction[0];

        /// Whether nothing waits on the stack (passing then ends the phase).
        [JsonName("stackEmpty")]
        public bool StackEmpty;
    }
}
