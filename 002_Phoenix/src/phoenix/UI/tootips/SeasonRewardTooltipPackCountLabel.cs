/*
 * Shows the pack count from SeasonRewardTooltipRewardsData in the sibling Text. It uses the
 * singular label key for counts of one or less, including zero, and the plural key for larger
 * counts.
 */
using UnityEngine;
using UnityEngine.UI;
using solnerex.core.data.composition;
using solnerex.core.data.providers;

namespace phoenix.UI.tootips
{
    [RequireComponent(typeof(Text))]
    public class SeasonRewardTooltipPackCountLabel : Subscriber<SeasonRewardTooltipRewardsData>
    {
        protected override void modelChanged()
        {
            base.modelChanged();
            string localizedString = string.Format(model.PacksCount <= 1 ? L.LT("seasonreward.tooltip.packscountsingular.label", model.PacksCount) : L.LT("seasonreward.tooltip.packscountsplural.label", model.PacksCount), new object[0]);
            GetComponent<Text>().text = localizedString;
        }
    }
}
