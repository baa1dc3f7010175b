/*
 * A command that shows a two-button prompt for the logged-in session, waits for it to close, and
 * on confirmation sets the DisableAdvancedDeckBuilder preference to false.
 */
using System.Collections;
using solnerex.core.commands;
using solnerex.core.localization;
using solnerex.core.settings.serverSettings.definitions;
using phoenix.preferences;
using phoenix.UI.prompt;
using phoenix.UI.prompt.commands;
using phoenix.UI.prompt.prompts;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace phoenix.DeckEditor
{
	public class DisplayCustomizePowerPrompt : Command
	{
		public DisplayCustomizePowerPrompt()
		{
		}

		protected override IEnumerator execute ()
		{
			var prompt = new BinaryPrompt("deckbuilder.customizepower.prompt.body",
				"deckbuilder.dialog.cancelbutton",
				"deckbuilder.customizepower.button.confirm.label",
				"deckbuilder.customizepower.prompt.title"
				);

			// Yielding the display command suspends this one until the prompt is dismissed, so
			// Result is read only after the player has chosen.
			yield return new DisplayPhoenixPrompt(PhoenixModalScope.LoggedInSession, prompt);
			if (prompt.Result)
			{
				Prefs.Instance.DisableAdvancedDeckBuilder.Set(false);
			}
		}
	}
}
