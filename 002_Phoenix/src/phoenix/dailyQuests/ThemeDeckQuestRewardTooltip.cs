using phoenix.UI.tooltips;
using solnerex.core.data.composition;
using UnityEngine;

namespace phoenix.dailyQuests
{
    /// The tooltip of a theme-deck quest's reward: shows the rewarded deck's card.
    public class ThemeDeckQuestRewardTooltip : TooltipItem
    {
        [SerializeField]
        SubscriptionProvider rewardDisplay;

        protected override void updateTooltip()
        {
            var reward = TooltipData as DataComposition;
            // Data that is not a composition is ignored. It is reassigned only when it differs
            // from what is shown.
            if (reward != null && rewardDisplay.Data != reward)
            {
                rewardDisplay.Data = reward;
            }
        }
    }
}
