/*
 * Sets the resign button label to a localized string chosen by game mode on each dirty update.
 */
using phoenix.enums;
using UnityEngine;
using UnityEngine.UI;

namespace phoenix.data.events.UI {
	[RequireComponent(typeof(Text))]
	public sealed class ResignEventLabel : VersionedSubscriber<GameModeData> {
		protected override void dirtyUpdate()
		{
			GetComponent<Text>().text = getEventResignText();
		}

		private string getEventResignText()
		{
			string result = string.Empty;
			// Modes other than Draft, Forge and Gauntlet leave the label as an empty string.
			switch(model.Mode)
			{
				case GameModes.Draft:
					result = L.LT("events.resigndraft.button.label");
					break;
				case GameModes.Forge:
					result = L.LT("events.resignforge.button.label");
					break;
				case GameModes.Gauntlet:
					result = L.LT("events.resigngauntlet.button.label");
					break;
			}

			return result;
		}
	}
}
