/*
 * Shows, on the attached Text, the amount of one currency reward taken from the node's reward
 * list.
 */
using phoenix.campaign;
using phoenix.commerce;
using phoenix.data.rewards;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace phoenix.puzzles.subscribers
{
    [RequireComponent(typeof(Text))]
    public class PuzzleRewardAmountRenderer : Subscriber<NodeData>
    {
        [SerializeField]
        [Tooltip("The index of the valid rewards for which to display the currency amount.")]
        private int rewardIndex;

        [SerializeField]
        [Tooltip("The valid currency types to pull from.")]
        private CurrencyTypes[] validCurrencies = new CurrencyTypes[0];

        protected override void modelChanged()
        {
            base.modelChanged();

            // Non-currency rewards drop out first, then currencies missing from validCurrencies,
            // and rewardIndex picks among the rest. For example, rewards [item, currency A 50,
            // currency B 10] with validCurrencies {B} and index 0 give 10. An index past the end
            // yields null and leaves the text as it was.
            var rewardToDisplay = model.Rewards
                .Select(a => a as PhoenixCurrencyReward)
                .Where(a => a != null)
                .Where(a => validCurrencies.Contains(a.rewardCurrency))
                .ElementAtOrDefault(rewardIndex);

            if (rewardToDisplay != null)
            {
                GetComponent<Text>().text = rewardToDisplay.RewardAmount.ToString();
            }
        }
    }
}
