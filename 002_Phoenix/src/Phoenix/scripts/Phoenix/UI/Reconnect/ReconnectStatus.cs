using solnerex.core.match;
using UnityEngine;

namespace phoenix.reconnect
{
	/// Whether the player has a match in progress on the server (told at login), and which game it is.
	public class ReconnectStatus : MonoBehaviour
	{
		public enum MatchStatus
		{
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

		public void ClearInProgressGame()
		{
			SetInProgressGame(null);
		}
	}
}
