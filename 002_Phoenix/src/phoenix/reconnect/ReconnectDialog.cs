/*
 * Reconnect dialog behaviour. While enabled, it listens on the session for game-end messages and
 * passes them to CurrentMatch. Its public methods either reconnect to the in-progress game or
 * resign it through ReconnectStatus. A completed game runs the end-of-game command first, then
 * clears the in-progress game, then shows rewards, league rank-ups and pending rewards in order
 * before going to the landing screen.
 */
using System.Collections;
using solnerex.core;
using solnerex.core.commands;
using solnerex.core.match.messages;
using solnerex.core.session;
using phoenix.match;
using phoenix.match.commands;
using phoenix.match.commands.message;
using phoenix.match.notifications;
using phoenix.data;
using phoenix.league.commands;
using phoenix.rewards.commands;
using phoenix.data.survival;
using UnityEngine;

namespace phoenix.reconnect {
	public class ReconnectDialog : MonoBehaviour {
		
		private void OnEnable() {
			SessionProvider provider;
			// Listeners are added only when a session provider exists, and OnDisable removes the
			// same three so no handler outlives the dialog.
			if (Finder.TryFind(out provider)) {
				provider.AddListener<GameEnded>(onMatchEnded);
				provider.AddListener<MatchGameEnded>(onMatchGameEnded);
				provider.AddListener<PhoenixGameCompleted>(onGameCompleted);
			}
		}
		private void OnDisable() {
			SessionProvider provider;
			if (Finder.TryFind(out provider)) {
				provider.RemoveListener<GameEnded>(onMatchEnded);
				provider.RemoveListener<MatchGameEnded>(onMatchGameEnded);
				provider.RemoveListener<PhoenixGameCompleted>(onGameCompleted);
			}
		}

		public void Event_ReconnectToGame() {
			Finder.FindOrThrow<ReconnectStatus>().Reconnect();
		}
		
		public void Event_ResignGame() {
			var gameID = Finder.FindOrThrow<ReconnectStatus>().InProgressGame;
			CommandUtil.Execute(new ResignMatchCommand(gameID));
		}

		private void onMatchEnded(GameEnded msg) {
			Finder.FindOrThrow<CurrentMatch>().MatchAnimationEnded(msg.GameID);
		}
		
		private void onMatchGameEnded(MatchGameEnded msg) {
			Finder.FindOrThrow<CurrentMatch>().GameEnded(msg.GameID);
		}

		private void onGameCompleted(PhoenixGameCompleted msg) {
			CommandUtil.Execute(handleGameCompleted(msg));
		}
		
		private IEnumerator handleGameCompleted(PhoenixGameCompleted msg) {
			
			// force to show end of game rewards
			yield return new PhoenixGameCompletedCommand(msg);
			
			// Cleared only after the game-completed command has finished running.
			Finder.FindOrThrow<ReconnectStatus>().ClearInProgressGame();
			
			// ThenMaybe builds the reward presentation from the Rewards gathered by
			// WaitForRewards, and each later step waits for the one before it.
			yield return CommandUtil.Execute(new WaitForRewards(msg).ThenMaybe(wait => new PresentRewardsToPlayer(wait.Rewards))
												.Then(new PresentAnyPendingLeagueRankUpToPlayer())
												.Then(new PresentAllPendingRewardsToPlayer(true))
												.Then(new GoToLanding()));
		}
	}
}
