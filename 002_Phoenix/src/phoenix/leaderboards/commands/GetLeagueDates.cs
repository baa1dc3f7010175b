/*
 * Asks the server for the current league season info and turns the reply into a single
 * DataComposition. execute registers handleLeagueDates, writes the request and yields each frame
 * until the handler sets Complete, then removes the listener; LeagueDates is filled only once
 * execution has finished.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using solnerex.core.commands;
using solnerex.core.data.composition;
using solnerex.core.session;
using phoenix.command;
using phoenix.leaderboards.messages.outgoing;
using phoenix.leaderboards.render;
using Object = UnityEngine.Object;
using phoenix.leaderboards.composition;

namespace phoenix.leaderboards.commands
{
    public class GetLeagueDates : Command
    {
        /// <summary>
        /// Localization key whose text is used as a format string, with the season number as its
        /// {0} argument.
        /// </summary>
        private const string seasonNameFormat = "leaderboards.seasoncountdown.seasonformat";
        public DataComposition LeagueDates;
        private SessionProvider session;
        private bool Complete = false;

        public GetLeagueDates()
        {
        }

        protected override IEnumerator execute()
        {
            session = SessionProvider.Find();
            session.AddListener<PhoenixLeagueInfo>(handleLeagueDates);
            session.Write(new PhoenixRequestLeagueInfo());
            while (!Complete)
            {
                yield return null;
            }
            session.RemoveListener<PhoenixLeagueInfo>(handleLeagueDates);
        }

        private void handleLeagueDates(PhoenixLeagueInfo info)
        {
            // Example: season 7 with a localized format "Season {0}" gives "Season 7".
            string seasonname = String.Format(L.LT(seasonNameFormat), info.Season.ToString());
            LeagueDates = new DataComposition(new DataComponent[]
            {
                new BasicName(seasonname),
                new LeagueDurationData(info.Start, info.End),
                new LeagueRankRewardConfigurationData(info.RewardConfiguration)
            });

            // Set last, so the waiting loop in execute ends only after LeagueDates is assigned.
            Complete = true;
        }
    }
}
