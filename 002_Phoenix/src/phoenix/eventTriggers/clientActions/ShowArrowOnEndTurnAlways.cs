/*
 * Carries two values read from JSON under the keys handle and waitMilliseconds; the class holds
 * data only and has no logic of its own.
 */
using JsonFx.Json;
using solnerex.core.eventTriggers;
using solnerex.core.eventTriggers.clientActions;

namespace phoenix.eventTriggers.clientActions{
    public class ShowArrowOnEndTurnAlways : ClientAction{
        [JsonName("handle")]
        public ArrowID Handle;

        [JsonName("waitMilliseconds")]
        public long WaitMilliseconds;
    }
}
