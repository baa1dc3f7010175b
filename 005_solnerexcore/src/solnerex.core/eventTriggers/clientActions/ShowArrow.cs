/*
 * Carries what the client needs to point a tutorial arrow: the target entities, the handle a later
 * HideArrow names, a label and a wait in milliseconds.
 */
using System.Collections.Generic;
using JsonFx.Json;
using solnerex.core.localization;
using solnerex.core.match;

namespace solnerex.core.eventTriggers.clientActions
{
    /// The client points a tutorial arrow at something.
    public sealed class ShowArrow : ClientAction
    {
        [JsonName("entityIDs")]
        public IList<EntityID> EntityIDs;
        [JsonName("handle")]
        public ArrowID Handle;
        [JsonName("label")]
        public LocalizableText Label;
        [JsonName("waitMilliseconds")]
        public long WaitMilliseconds;
    }
}
