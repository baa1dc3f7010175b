/*
 * Outgoing request naming whose profile to fetch; MatchHistoryView fills Name with the signed-in
 * username.
 */
using solnerex.core.data.JSON;
using solnerex.core.data.composition;
using JsonFx.Json;

namespace phoenix.profile.messages.outgoing
{
    [SolnerexJsonMessage(false)]
    public class PhoenixGetProfile
    {
        [JsonName("name")]
        public string Name;
    }
}
