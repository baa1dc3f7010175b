/*
 * Rebuilds a row of win/loss pips from the game history each time the model changes. Old pips are
 * destroyed before new ones are created. Each pip's tooltip is set to the opponent's name. The
 * first pip can play an intro animation once, when the stored last-completed tournament ID matches
 * this history's tournament.
 */
using solnerex.core.asynctournament.messages;

using phoenix.data.context;
using phoenix.tournament.data;

using System.Collections.Generic;

using UnityEngine;

namespace phoenix.tournament.subscribers
{
	public class DisplayTournamentGameHistory : Subscriber<data.TournamentGameHistoryData>
	{
		const string GAMERESULT_WIN = "Win";
		const string INTRO_TRIGGER_NAME = "Intro";

		[SerializeField]
		int numberOfMatchesShown = 8;
		[SerializeField]
		private GameObject pipWin = null;
		[SerializeField]
		private GameObject pipLoss = null;

		private readonly List<GameObject> instantiatedPips = new List<GameObject>();



		protected override void modelChanged()
		{
			base.modelChanged();

			GameObject pipToAnimateWinLoss = null;

			// Null checks cover pips already destroyed by Unity, for example along with their
			// parent.
			foreach (GameObject pip in instantiatedPips)
			{
				if (pip != null)
				{
					UnityEngine.Object.Destroy(pip);
				}
			}
			instantiatedPips.Clear();

			// Caps the count. For example, twelve games with eight shown creates pips for indexes
			// 0 to 7 only.
			int maxMatches = Mathf.Min(model.GameHistoryList.Games.Length, numberOfMatchesShown);
			for(int i = 0; i < maxMatches; i++)
			{
				AsyncTournamentGameHistory game = model.GameHistoryList.Games[i];
				// Only an exact "Win" picks the win prefab. Any other result, including null, gets
				// the loss pip.
				GameObject prefab = game.GameResult == GAMERESULT_WIN ? pipWin : pipLoss;
				GameObject instantiated = GameObjectUtil.Instantiate(prefab, transform);
				instantiatedPips.Add(instantiated);
				// Both pip prefabs must carry this tooltip component, or the next line throws.
				var toolTipSource = instantiated.GetComponent<solnerex.core.ui.ugui.tooltips.StringTooltipSource>();
				toolTipSource.TooltipString = game.OpponentName;

				if (i == 0)
				{
					pipToAnimateWinLoss = instantiated;
				}
			}

			if (pipToAnimateWinLoss != null)
			{
				animateWinLossIfNeeded(pipToAnimateWinLoss);
			}
		}
		
		private void animateWinLossIfNeeded(GameObject pipToAnimateWinLoss)
		{
			// Clearing the stored ID after triggering makes the intro play once per completed
			// game, not on every rebuild.
			string lastCompletedID = phoenix.preferences.Prefs.Instance.IDForLastCompleteTournamentGame.Get().Get(); // ID from last completed game
			string gameListID = model.Composition.GetOne<TournamentIDData>().ID.ToString(); // Current game list ID
			if (!string.IsNullOrEmpty(lastCompletedID) && lastCompletedID == gameListID)
			{
				pipToAnimateWinLoss.GetComponent<Animator>().SetTrigger(INTRO_TRIGGER_NAME);
				phoenix.preferences.Prefs.Instance.IDForLastCompleteTournamentGame.Set(string.Empty);
			}
		}
	}
}
