using System.Collections.Generic;
using JsonFx.Json;
using solnerex.core.data.JSON;

namespace solnerex.core.match.selection.messages
{
    /// The server asks the player for combatants (attackers or blockers), each with its targets.
    [SolnerexJsonMessage(false)]
    public class MultipleSelectionWithTargetsRequired : SelectionMessage
    {
        /// Each entity that may act, with what it may target.
        [JsonName("targetMap")]
        public Dictionary<EntityID, MultipleTargetInformation> TargetMap;
    }
}
