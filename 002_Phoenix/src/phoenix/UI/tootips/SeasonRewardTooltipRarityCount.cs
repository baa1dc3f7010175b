/*
 * Counts how many reward rarity strings parse to the configured rarity and writes the count into a
 * localized label. The label is hidden when the count is zero.
 */
using UnityEngine;
using UnityEngine.UI;
using solnerex.core.data.composition;
using solnerex.core.data.providers;
using phoenix.enums;


namespace phoenix.UI.tootips
{
    public class SeasonRewardTooltipRarityCount : Subscriber<SeasonRewardTooltipRewardsData>
    {
        [SerializeField]
        private Rarities rarityToDisplay = Rarities.Invalid;

        [SerializeField]
        Text rarityCountLabel;

        protected override void modelChanged()
        {
            base.modelChanged();
            // Example: three rarity strings, two of which parse to rarityToDisplay, give a count
            // of 2 and a visible label.
            int rewardCount = 0;
            Rarities rarity = Rarities.Invalid;
            foreach (var currString in model.Rarities)
            {
                EnumUtil.TryParse(currString, out rarity);
                if (rarity == rarityToDisplay)
                {
                    rewardCount++;
                }
            }
            rarityCountLabel.text = string.Format(L.LT("seasonreward.tooltip.premiumcount.label"), rewardCount.ToString());
            rarityCountLabel.gameObject.SetActive(rewardCount > 0);
        }
    }
}
