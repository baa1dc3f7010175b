using System;
using JsonFx.Json;
using solnerex.core.device;

namespace phoenix.analytics.messages
{
    /// An analytics message tied to this run of the game: the device and an id shared by every message of the run.
    public abstract class SessionAnalyticsData : BaseAnalyticsData
    {
        private static readonly string runID = Guid.NewGuid().ToString("N");

        [JsonName("device_id")]
        public string DeviceID = DeviceUniqueIdentifier.ID;

        [JsonName("session_id")]
        public string SessionID = runID;
    }
}
