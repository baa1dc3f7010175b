/*
 * Sets the claim button's label to a prize or no-prize text key. The choice depends on the rewards
 * of the last completed round before the first round still in play.
 */
using System.Linq;
using phoenix.enums;
using UnityEngine;
using UnityEngine.UI;

namespace phoenix.data.events.renderer
{
    [RequireComponent(typeof(Text))]
    internal sealed class ClaimText : VersionedSubscriber<RoundListData>
    {
        protected override void dirtyUpdate()
        {
            System.Collections.Generic.IList<ChestRewardStates> returnedPrizes = null;
            // Rounds are scanned in order. A Complete round records its rewards, Lost and Locked
            // rounds are skipped, and any other state stops the scan. Example: Complete with
            // rewards, then Lost, then Available, gives the prize key.
            foreach (RoundData roundData in base.Model.Rounds.Select((roundData) => roundData.GetOne<RoundData>()))
            {
                if (roundData.RoundState == OpponentStatus.Complete)
                {
                    returnedPrizes = roundData.Rewards;
                }
                else if (! (roundData.RoundState == OpponentStatus.Lost ||roundData.RoundState == OpponentStatus.Locked ))
                {
                    break;
                }
            }

            // A null or empty rewards list, including the case where no round was Complete,
            // selects the no-prize key.
            this.GetComponent<Text>().text = L.LT(returnedPrizes != null && returnedPrizes.Any() ? "events.claimButton.prize" : "events.claimButton.noprize");
        }

    }
}
