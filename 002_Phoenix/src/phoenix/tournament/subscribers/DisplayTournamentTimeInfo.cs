/*
 * Each frame, once start has run and a model exists, it looks up the tournament's state and
 * definition. It writes a localized label for that state and a countdown to the next expiration
 * returned by PhoenixTournamentUtil. The countdown is measured against the session's server time,
 * rounded up to whole minutes, and shown as days, hours and minutes, each at least two digits with
 * a localized suffix.
 */
namespace phoenix.tournament.subscribers
{
    using System;
    using UnityEngine;
    using UnityEngine.UI;

    using solnerex.core;
    using solnerex.core.asynctournament;
    using solnerex.core.session;
    using solnerex.core.wargServer;
    using phoenix.util;
    using phoenix.tournament.data;

    /// <summary>
    /// Displays the tournaments interesting state time stuff.
    /// </summary>
    public class DisplayTournamentTimeInfo : Subscriber<TournamentIDData>
    {
        [SerializeField]
        Text timeState = null;

        [SerializeField]
        Text timeRemaining = null;

        private SessionProvider session;

        private const string HOURS = "event.timer.hours";
        private const string MINUTES = "event.timer.minutes";
        private const string DAYS = "event.timer.days";

        private const string TIME_PREVIEW = "event.timer.previews_in";
        private const string TIME_START = "event.timer.starts_in";
        private const string TIME_ENTRY_CLOSE = "event.timer.entry_closes_in";
        private const string TIME_END = "event.timer.ends_in";
        private const string TIME_DISAPPEAR = "event.timer.disappears_in";
        private AsyncTournamentsProvider tournamentProvider;
        private bool initialized = false;

        protected override void start()
        {
            base.start();

            session = Finder.FindOrThrow<SessionProvider>();
            tournamentProvider = Finder.FindOrThrow<AsyncTournamentsProvider>();
            // update checks this flag, so it does nothing until both providers have been resolved
            // here.
            initialized = true;
        }

        protected override void update()
        {
            base.update();
            if (model != null && initialized)
            {
                AsyncTournamentDefinition tournament = tournamentProvider.GetTournamentDefinition(model.ID);
                States state = tournamentProvider.GetTournamentState(model.ID);
                WargTime? nextExpirationTime = PhoenixTournamentUtil.GetNextTournamentExpiration(state, tournament);

                timeState.text = getStateText(state);
                // When there is no next expiration, the countdown text is cleared rather than
                // showing zero.
                timeRemaining.text = nextExpirationTime.HasValue ? getTimeDisplay(nextExpirationTime) : string.Empty;
            }
        }

        private string getStateText(States state)
        {
            switch (state)
            {
                case States.Preview:
                    return L.LT(TIME_PREVIEW);

                case States.Start:
                    return L.LT(TIME_START);

                case States.EntryClose:
                    return L.LT(TIME_ENTRY_CLOSE);

                case States.End:
                    return L.LT(TIME_END);

                case States.Disappear:
                    return L.LT(TIME_DISAPPEAR);

                // Any state not listed above gets an empty label.
                default:
                    return string.Empty;
            }
        }

        private string getTimeDisplay(WargTime? wargTime)
        {
            // If wargTime is null, the lifted subtraction yields null and the method returns an
            // empty string.
            TimeSpan? ts = wargTime - session.Session.ServerTimeNow();

            if (ts.HasValue == true)
            {
                // A span of 1 day, 2 hours and 30.2 minutes becomes 1:02:31. A time already past
                // gives negative components, which format with a minus sign.
                TimeSpan rounded = TimeSpan.FromMinutes(System.Math.Ceiling((ts.Value).TotalMinutes));

                return string.Format("{0}:{1}:{2}", (rounded.Days.ToString("D2") + L.LT(DAYS)), (rounded.Hours.ToString("D2") + L.LT(HOURS)), (rounded.Minutes.ToString("D2") + L.LT(MINUTES)));
            }

            return string.Empty;
    
        }
    }
}
