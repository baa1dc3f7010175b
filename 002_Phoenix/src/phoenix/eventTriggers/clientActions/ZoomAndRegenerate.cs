/*
 * Client action data that uses the JSON key entityID to name the match entity that
 * ZoomAndRegenerateCommand zooms on and clears statuses for.
 */
using solnerex.core.eventTriggers;
using solnerex.core.eventTriggers.clientActions;
using solnerex.core.match;
using JsonFx.Json;

namespace phoenix.eventTriggers.clientActions
{
    public class ZoomAndRegenerate : ClientAction
    {
        [JsonName("entityID")]
        public readonly EntityID EntityID;

        public ZoomAndRegenerate(EntityID entityID)
        {
            EntityID = entityID;
        }
    }
}
