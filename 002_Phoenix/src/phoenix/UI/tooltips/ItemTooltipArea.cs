/*
 * A tooltip area whose data is a DataComposition. It uses the season reward prefab when the data
 * has LeagueRankRewardConfigurationData, and otherwise the theme deck quest reward prefab when the
 * data has an ArchetypeComponent. It then gives the data to the spawned tooltip's TooltipItem.
 */
using UnityEngine;
using solnerex.core.ui.ugui.tooltips;
using phoenix.UI.tootips;
using phoenix.dailyQuests;
using solnerex.core.archetypes;
using phoenix.leaderboards.composition;
using solnerex.core.data.composition;

namespace phoenix.UI.tooltips
{
    public class ItemTooltipArea : GenericTooltipArea<DataComposition>
    {
        [SerializeField]
        SeasonRewardTooltip seasonRewardTooltipPrefab;

        [SerializeField]
        ThemeDeckQuestRewardTooltip themeDeckQuestRewardTooltipPrefab;

        protected override GameObject Prefab
        {
            get
            {
                if (data.Has<LeagueRankRewardConfigurationData>())
                {
                    return seasonRewardTooltipPrefab.gameObject;
                }
                else if (data.Has<ArchetypeComponent>())
                {
                    return themeDeckQuestRewardTooltipPrefab.gameObject;
                }
                // When the data has neither component, this logs an error and returns null as the
                // prefab.
                Debug.LogError("Could not determine prefab to use for ItemTooltip!", this);
                return null;
            }
        }

        protected override bool isDataValid()
        {
            // Null data, or a composition that CollectionUtil.IsEmpty reports as empty, counts as
            // invalid.
            return data != null && !CollectionUtil.IsEmpty(data);
        }

        protected override void setTooltipData()
        {
            // The TooltipData setter re-runs the item's updateTooltip only when a different object
            // is assigned.
            tooltip.GetComponent<TooltipItem>().TooltipData = data;
        }
    }
}
