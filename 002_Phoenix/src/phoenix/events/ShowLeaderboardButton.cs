/*
 * Click handler passing this subscriber's data to TournamentModals.ShowLeaderboard.
 */
using solnerex.core;
using UnityEngine;

namespace phoenix.events
{
    public class ShowLeaderboardButton : Subscriber
    {
        public void Event_OnClick()
        {
            Finder.FindOrThrow<TournamentModals>().ShowLeaderboard(Data);
        }
    }
}
