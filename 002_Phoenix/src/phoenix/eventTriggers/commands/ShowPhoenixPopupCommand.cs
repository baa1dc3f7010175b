/*
 * Shows a tutorial popup for a ShowPhoenixPopup action and holds the command until the player
 * clicks. Optional extra highlights are switched on before the delay and off after the popup text
 * is cleared. Both steps are guarded by the same non-empty check, so activation and deactivation
 * stay paired.
 */
using solnerex.core.commands;
using phoenix.eventTriggers.clientActions;
using phoenix.match.layout;
using phoenix.match.tutorial;
using System.Collections;
using UnityEngine;
using solnerex.core;

namespace phoenix.eventTriggers.commands
{
	public class ShowPhoenixPopupCommand : Command
	{
		private ShowPhoenixPopup showPopup;

		public ShowPhoenixPopupCommand(ShowPhoenixPopup msg)
		{
			showPopup = msg;
		}

		protected override IEnumerator execute()
		{
			var tutorialHintMode = Finder.FindOrThrow<TutorialHintMode>();

			if (!string.IsNullOrEmpty(showPopup.AdditionalHighlights))
			{
				tutorialHintMode.ActivateMode(showPopup.AdditionalHighlights);
			}

			yield return new WaitForSeconds(showPopup.Delay);

			TutorialPopup popup = Finder.FindOrThrow<TutorialPopup>();
			popup.SetLocation(showPopup.Location);
			popup.SetPopup(showPopup.Text.DisplayText);

			yield return new WaitForMouseCommand();
			// An empty string clears the popup.
			popup.SetPopup(string.Empty);

			if (!string.IsNullOrEmpty(showPopup.AdditionalHighlights))
			{
				tutorialHintMode.DeactivateMode(showPopup.AdditionalHighlights);
			}
		}
	}
}
