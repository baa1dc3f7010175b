using System.Collections.Generic;
using JsonFx.Json;
using solnerex.core.data.JSON;

namespace solnerex.core.switchboard.messages.incoming
{
    /// The server's switchboard: each feature it names, open or closed (the answer to GetFeatureStatuses, and sent on a change).
    [SolnerexJsonMessage]
    public class FeatureStatuses : NetworkMessageEvent
    {
        /// <summary>
        /// Keyed by feature name; true means the feature is open.
        /// </summary>
        [JsonName("features")]
        public Dictionary<string, bool> Features;
    }
}
