using solnerex.core.commands;
using solnerex.core.match;
using phoenix.match.commands;
using UnityEngine;

namespace phoenix.reconnect
{
	/// Whether the player has a match in progress on the server (told at login), and which game it is.
	public class ReconnectStatus : MonoBehaviour
	{
		public enum MatchStatus
		{
			/// <summary>
			/// Stays Unknown until SetInProgressGame is first called.
			/// </summary>
			Unknown,
			NotInMatch,
			InProgress,
		}

		public MatchStatus Status { get; private set; }

		public GameID InProgressGame { get; private set; }

		public void SetInProgressGame(GameID game)
		{
			InProgressGame = game;
			Status = game != null ? MatchStatus.InProgress : MatchStatus.NotInMatch;
		}

		/// Asks the server to take the player back into the game in progress (the Reconnect request), then plays it.
		public void Reconnect()
		{
			// Unknown also counts as having no game to return to.
			if (Status != MatchStatus.InProgress)
			{
				Debug.LogWarning("No game in progress to reconnect to.");
				return;
			}
			CommandUtil.Execute(new Reconnect(this).ThenMaybe(new PlayMatch()));
		}

		public void ClearInProgressGame()
		{
			SetInProgressGame(null);
		}
	}
}
