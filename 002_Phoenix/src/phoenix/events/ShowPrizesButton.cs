/*
 * Click handler passing this subscriber's data to TournamentModals.ShowPrizes.
 */
using solnerex.core;
using UnityEngine;

namespace phoenix.events
{
    public class ShowPrizesButton : Subscriber
    {
        public void Event_OnClick()
        {
            Finder.FindOrThrow<TournamentModals>().ShowPrizes(Data);
        }
    }
}
