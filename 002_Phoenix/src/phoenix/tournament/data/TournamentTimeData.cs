/*
 * Data component copying a tournament's preview, start, entry-closing, resolution and disappear
 * times, and computing how long remains until leaderboard results should be read.
 */
using System;
using solnerex.core;
using solnerex.core.asynctournament;
using solnerex.core.data.composition;
using solnerex.core.session;
using solnerex.core.wargServer;

namespace phoenix.tournament.data
{
    public class TournamentTimeData : DataComponent
    {
        public readonly WargTime PreviewTime;
        public readonly WargTime StartTime;
        public readonly WargTime EntryClosingTime;
        public readonly WargTime ResolutionTime;
        public readonly WargTime DisappearTime;

        public TournamentTimeData(AsyncTournamentDefinition tournament)
        {
            PreviewTime = tournament.PreviewTime;
            StartTime = tournament.StartTime;
            EntryClosingTime = tournament.EntryClosingTime;
            ResolutionTime = tournament.ResolutionTime;
            DisappearTime = tournament.DisappearTime;
        }

        /// <summary>
        /// Gets the remaining time to wait for leaderboards to resolve before showing notification/ checking leaderboard.
        /// </summary>
        public TimeSpan LeaderboardWaitTime
        {
            // Looks up the session options and provider on every read, adding LeaderboardBuffer to
            // ResolutionTime and subtracting the server's current time. Example: resolution at T,
            // a five-minute buffer and server time T plus two minutes give three minutes; once
            // past the buffer the result is negative.
            get
            {
                WargTime resolutionTimeWithBuffer = ResolutionTime + Finder.FindOrThrow<SessionOptions>().LeaderboardBuffer;
                WargTime currentTime = Finder.FindOrThrow<SessionProvider>().Session.ServerTimeNow();

                TimeSpan remainingTimeToWait = resolutionTimeWithBuffer - currentTime;
                return remainingTimeToWait;
            }
        }
    }
}
