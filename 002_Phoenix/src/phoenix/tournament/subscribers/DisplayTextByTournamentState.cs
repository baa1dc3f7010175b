/*
 * Polls the tournament state every frame and writes a localized status line into the attached
 * Text. The text changes only when the polled state differs from the last one seen.
 */
using solnerex.core;
using solnerex.core.asynctournament;
using solnerex.core.localization;

using phoenix.data.basic;
using phoenix.tournament.data;

using UnityEngine;
using UnityEngine.UI;

namespace phoenix.tournament.subscribers
{
	[RequireComponent(typeof(Text))]
	class DisplayTextByTournamentState : Subscriber<TournamentIDData>
	{
		private Text stateText = null;
		private AsyncTournamentsProvider tournamentProvider;
		/// <summary>
		/// Starts at the default States value. A tournament already in that state keeps the empty
		/// text set in start until its state changes.
		/// </summary>
		private States cachedState;

		private const string STATE_PREVIEW = "event.buyin.join.preview";
		private const string STATE_HIDDEN = "event.buyin.join.hidden";

		protected override void start()
		{
			base.start();
			tournamentProvider = Finder.FindOrThrow<AsyncTournamentsProvider>();

			stateText = GetComponent<Text>();
			stateText.text = string.Empty;
		}

		protected override void update()
		{
			base.update();
			if (model != null)
			{
				if (tournamentProvider.GetTournamentState(model.ID) != cachedState)
				{
					cachedState = tournamentProvider.GetTournamentState(model.ID);
					stateText.text = getStateText(cachedState);
				}
			}
		}


		/// <summary>
		/// Resolved and Hidden share one message. Any state not listed yields an empty string.
		/// </summary>
		string getStateText(States state)
		{
			switch(state)
			{
				case States.PreviewToOpen:
					return L.LT(STATE_PREVIEW);

				case States.Resolved:
				case States.Hidden:
					return L.LT(STATE_HIDDEN);
			}
			return string.Empty;
		}
	}
}
