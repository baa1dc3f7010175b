/*
 * Starts tournament entry from a button. The button is disabled at once to stop repeated presses.
 * The coroutine closes any enclosing dismissable prompt, replaces the shared "TournamentContext"
 * object with one holding this tournament's ID, and then yields the EnterTournament command.
 */
using System.Collections;

using UnityEngine;
using UnityEngine.UI;

using phoenix.command;
using solnerex.core.commands;
using solnerex.core.data.composition;

using phoenix.data.context;
using phoenix.tournament.command;
using phoenix.tournament.data;

using solnerex.core.ui.prompt.behaviours;

namespace phoenix.tournament.subscribers
{
	[RequireComponent(typeof(Button))]
	public class EnterTournamentsOnSelect : Subscriber<TournamentIDData>
	{
		public void Event_EnterTournament()
		{
			GetComponent<Button>().interactable = false;
			CommandUtil.Execute(enterTournament());
		}

		private IEnumerator enterTournament()
        {
			if(model == null)
			{
				Debug.LogError("Tournament buy-in failed due to missing data.");
				// This is the only path here that turns the button back on. A successful entry
				// leaves it disabled.
				GetComponent<Button>().interactable = true;
				yield break;
			}

			var dpb = GetComponentInParent<DismissablePromptBehaviour>();

			if (dpb != null)
			{
				dpb.Event_Dismiss();
			}
			clearAndCreateTournamentContextAsNeeded();
			yield return new EnterTournament(model.ID);
		}

		/// <summary>
		/// An existing context is cleaned up before a new one is created, so only one context with
		/// the current ID exists afterwards.
		/// </summary>
		private void clearAndCreateTournamentContextAsNeeded()
		{
			DataComposition found = ContextObjectUtil.GetContextObject("TournamentContext");
			if (found != null)
			{
				ContextObjectUtil.CleanupContextObject("TournamentContext", true);
			}
			found = ContextObjectUtil.CreateContextObject("TournamentContext");
			found.Add(new TournamentContext(model.ID));
		}
	}
}
