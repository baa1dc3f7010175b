using solnerex.core.account;

namespace phoenix.data.social
{
	/// A friend's challenge to a match.
	public class FriendChallenge
	{
		/// <summary>
		/// Both values are set only here, so a challenge never changes after it is made.
		/// </summary>
		public FriendChallenge(AccountID opponentID, string path)
		{
			OpponentID = opponentID;
			Path = path;
		}

		/// The server's name for the challenge, which the answer carries back.
		public string Path { get; private set; }

		public AccountID OpponentID { get; private set; }
	}
}
