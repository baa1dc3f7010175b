using JsonFx.Json;
using solnerex.core.localization;
using solnerex.core.tournament;
using solnerex.core.wargServer;

namespace solnerex.core.asynctournament
{
    /// A tournament as the server defines it: its id, the times of its phases (server milliseconds) and whether it was cancelled.
    public class AsyncTournamentDefinition
    {
        [JsonName("id")]
        public TournamentID ID;

        [JsonName("title")]
        public LocalizableText Title;

        [JsonName("description")]
        public LocalizableText Description;

        /// The tournament's picture and its screen's background (names of sprites).
        [JsonName("img")]
        public string Img;

        [JsonName("background")]
        public string Background;

        /// The tournament's web page, if it has one.
        [JsonName("url")]
        public string URL;

        [JsonName("previewTime")]
        public long PreviewMillis;

        [JsonName("startTime")]
        public long StartMillis;

        [JsonName("entryClosingTime")]
        public long EntryClosingMillis;

        [JsonName("resolutionTime")]
        public long ResolutionMillis;

        [JsonName("disappearTime")]
        public long DisappearMillis;

        [JsonName("cancelled")]
        public bool Cancelled;

        [JsonName("run")]
        public AsyncTournamentRun Run = new AsyncTournamentRun();

        [JsonName("leaderboard")]
        public AsyncTournamentLeaderboard Leaderboard = new AsyncTournamentLeaderboard();

        /// How many runs a player may make; -1 for no limit.
        [JsonName("maxRuns")]
        public int MaxRuns = -1;

        [JsonIgnore]
        public WargTime PreviewTime { get { return WargTime.FromMilliseconds(PreviewMillis); } }

        [JsonIgnore]
        public WargTime StartTime { get { return WargTime.FromMilliseconds(StartMillis); } }

        [JsonIgnore]
        public WargTime EntryClosingTime { get { return WargTime.FromMilliseconds(EntryClosingMillis); } }

        [JsonIgnore]
        public WargTime ResolutionTime { get { return WargTime.FromMilliseconds(ResolutionMillis); } }

        [JsonIgnore]
        public WargTime DisappearTime { get { return WargTime.FromMilliseconds(DisappearMillis); } }

        /// The tournament's state at the given server time.
        public States StateAt(WargTime now)
        {
            if (Cancelled) return States.Cancelled;
            long t = now.Milliseconds;
            if (t >= DisappearMillis) return States.Hidden;
            if (t < PreviewMillis) return States.PENDING;
            if (t < StartMillis) return States.ACTIVE;
            if (t < EntryClosingMillis) return States.Open;
            if (t < ResolutionMillis) return States.EntryClosed;
            return States.Resolved;
        }
    }
}
