/*
 * Runs the reset command for the one filter type picked in the inspector, for use as a UI event
 * handler.
 */
using UnityEngine;
using System;
using phoenix.DeckEditor.composition.commands;
using solnerex.core.commands;

namespace phoenix.DeckEditor
{
	public class ResetFilterOnSelect : MonoBehaviour
	{
		/// <summary>
		/// Unity stores this enum in scenes by its integer value, so reordering or inserting
		/// members changes what saved components select.
		/// </summary>
		public enum FilterType
		{
			Color,
			Cost,
			Rarity,
			Set,
			Type,
			None
		}

		[SerializeField]
		FilterType typeToReset = FilterType.None;

		public void Event_ResetFilter()
		{
			switch (typeToReset)
			{
				case FilterType.Color:
					CommandUtil.Execute(new ResetColorFilterCommand());
					break;
				case FilterType.Cost:
					CommandUtil.Execute(new ResetCostFilterCommand());
					break;
				case FilterType.Rarity:
					CommandUtil.Execute(new ResetRarityFilterCommand());
					break;
				case FilterType.Set:
					CommandUtil.Execute(new ResetCardSetFilterCommand());
					break;
				case FilterType.Type:
					CommandUtil.Execute(new ResetCardTypeFilterCommand());
					break;
				// None is the default, so a component left unconfigured only logs a warning.
				case FilterType.None:
				default:
					Debug.LogWarningFormat("No filter type to reset is configured for {0}, not running a filter reset command!", gameObject.name);
					break;
			}
		}
	}
}
