/*
 * Fills the label with league rank text once the reset context has initialized, polling a frame at
 * a time in a command coroutine. Without a reset context it shows the rank reached. With one it
 * shows the rollover reset text built from the context's tier and league type.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using solnerex.core;
using solnerex.core.commands;
using solnerex.core.ids;
using phoenix;

namespace phoenix.data.league {
	[RequireComponent(typeof(Text))]
	public class LeagueRankLabel : Subscriber<LeagueStatusData> {
		[SerializeField]
		private LeagueResetContextData leagueResetContext;

		protected override void modelChanged()
		{
			CommandUtil.Execute(waitForResetContextThenUpdate());
		}

		private IEnumerator waitForResetContextThenUpdate()
		{
			while (!leagueResetContext.Initialized)
			{
				yield return null;
			}

			string labelText = string.Empty;

			if (!leagueResetContext.HaveContext)
			{
				string leagueType = L.LT("phoenix.leagues." + model.League.ToString());
				string leagueNameText = L.LT("phoenix.league." + model.Tier.League.ToString().ToLower());
				string tierNumber = string.Empty;
				// The tier number appears only for ranked leagues below Master, with a leading
				// space, such as a space followed by 3.
				if(model.League == phoenix.enums.LeagueTypes.Ranked && model.Tier.League != phoenix.enums.League.Master)
				{
					tierNumber = " " + model.Tier.Tier;
				}
				labelText = L.LT("league.header.rankreached", leagueNameText, tierNumber, leagueType);
			}
			else
			{
				string leagueNameText = L.LT("phoenix.league." + leagueResetContext.Tier.League.ToString().ToLower());
				labelText = L.LT("league.header.rankrolloverreset.body", leagueNameText, leagueResetContext.TierNumber, leagueResetContext.LeagueTypeName);
			}

			GetComponent<Text>().text = labelText;
		}
	}
}
