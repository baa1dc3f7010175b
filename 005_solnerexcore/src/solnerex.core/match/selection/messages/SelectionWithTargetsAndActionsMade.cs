using JsonFx.Json;
using solnerex.core.abilities;
using solnerex.core.data.JSON;

namespace solnerex.core.match.selection.messages
{
    /// The player's answer to a SelectionWithTargetsAndActionsRequired: the entity, its action and the entities of each
    /// target; no entity for a pass.
    [SolnerexJsonMessage]
    public class SelectionWithTargetsAndActionsMade : NetworkMessageEvent
    {
        [JsonName("gameID")]
        public GameID GameID;

        [JsonName("counter")]
        public int Counter;

        [JsonName("entityID")]
        public EntityID EntityID;

        [JsonName("actionID")]
        public AbilityID ActionID;

        [JsonName("targets")]
        public EntityListTargetResponse[] Targets;
    }
}
