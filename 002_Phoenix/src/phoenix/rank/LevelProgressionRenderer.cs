/*
 * Activates the one tier object that matches the event rank, deactivates the rest, and turns off
 * the tier tooltips outside draft mode.
 */
using System;
using System.Linq;
using solnerex.core.data.composition;
using solnerex.core.ui.ugui.tooltips;
using phoenix.Draft;
using phoenix.Draft.datacomponents;
using phoenix.UI.tootips;
using UnityEngine;

namespace phoenix.rank
{
	internal class LevelProgressionRenderer : VersionedSubscriber<EventRank>
	{
		[SerializeField]
		private GameObject[] tiers = new GameObject[0];

		protected override void dirtyUpdate()
		{
			// In draft mode the tooltips keep whatever enabled state they already have.
			if(Model.Mode != enums.GameModes.Draft)
			{
				disableTooltips();
			}

			setDisplayRank(Model.Rank);			
		}
		
		private void setDisplayRank(int newRank)
		{
			// Ranks beyond the last tier clamp to it; for example rank 7 with 5 tiers shows index
			// 4.
			int displayRankIndex = Math.Min(newRank, tiers.Length - 1); // Final tier will be shown repeatedly.
			for(int index = 0; index < tiers.Length; ++index)
			{
				tiers[index].SetActive(index == displayRankIndex);
			}
		}

		private void disableTooltips()
		{
			foreach(GameObject tier in tiers)
			{
				StringTooltipSource str = tier.gameObject.GetComponent<StringTooltipSource>();
				if (str != null)
				{
					str.enabled = false;
				}

				SeasonRewardTooltipSource src = tier.gameObject.GetComponent<SeasonRewardTooltipSource>();
				if (src != null)
				{
					src.enabled = false;
				}
			}
		}
	}
}
