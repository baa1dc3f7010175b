/*
 * Outgoing message carrying one "enabled" flag, set once by the constructor and readonly
 * afterwards.
 */
using solnerex.core.data.JSON;

namespace phoenix.match.messages.outgoing
{
    [SolnerexJsonMessageAttribute(false)]
    public class SetObservableStatus
    {
        [JsonFx.Json.JsonName("enabled")]
        public readonly bool Enabled;

        public SetObservableStatus(bool enabled)
        {
            Enabled = enabled;
        }
    }
}
