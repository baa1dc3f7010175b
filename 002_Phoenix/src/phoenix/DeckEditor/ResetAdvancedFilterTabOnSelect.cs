/*
 * Resets the filter behind whichever advanced filter tab toggle is on, checking cost, rarity, type
 * and set in that order.
 */
using solnerex.core.commands;
using UnityEngine;
using UnityEngine.UI;
using phoenix.DeckEditor.composition.commands;

namespace phoenix.DeckEditor
{
	public class ResetAdvancedFilterTabOnSelect : MonoBehaviour
	{
		[SerializeField]
		Toggle costToggle;

		[SerializeField]
		Toggle rarityToggle;

		[SerializeField]
		Toggle typeToggle;

		[SerializeField]
		Toggle setToggle;

		public void Event_ResetFilter()
		{
			// Only the first toggle found on is acted on; if none is on, nothing runs.
			if (costToggle.isOn)
			{
				CommandUtil.Execute(new ResetCostFilterCommand());
				return;
			}
			if (rarityToggle.isOn)
			{
				CommandUtil.Execute(new ResetRarityFilterCommand());
				return;
			}
			if (typeToggle.isOn)
			{
				CommandUtil.Execute(new ResetCardTypeFilterCommand());
				return;
			}
			if (setToggle.isOn)
			{
				CommandUtil.Execute(new ResetCardSetFilterCommand());
				return;
			}
		}
	}
}
