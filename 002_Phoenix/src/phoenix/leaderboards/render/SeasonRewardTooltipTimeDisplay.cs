/*
 * Writes a season's start and end into two localized labels from LeagueDurationData, converting
 * both to local time. The start uses the culture's short date pattern and the end uses its general
 * short date-and-time pattern.
 */
using UnityEngine;
using UnityEngine.UI;
using solnerex.core.data.composition;
using solnerex.core.data.providers;
using phoenix.leaderboards.composition;

namespace phoenix.leaderboards.render
{
    public class SeasonRewardTooltipTimeDisplay : Subscriber<LeagueDurationData>
    {
        [SerializeField]
        Text startDateLabel;

        [SerializeField]
        Text endDateLabel;

        protected override void modelChanged()
        {
            base.modelChanged();
            startDateLabel.text = string.Format(L.LT("seasonreward.tooltip.startdate"), model.StartDate.AsLocalTime.ToString("d"));
            endDateLabel.text = string.Format(L.LT("seasonreward.tooltip.enddate"), model.EndDate.AsLocalTime.ToString("g"));
        }
    }
}
