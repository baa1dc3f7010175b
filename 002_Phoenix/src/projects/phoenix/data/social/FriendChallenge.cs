using solnerex.core.account;

namespace phoenix.data.social
{
	/// A friend's challenge to a match.
	public class FriendChallenge
	{
		public FriendChallenge(AccountID opponentID)
		{
			OpponentID = opponentID;
		}

		public AccountID OpponentID { get; private set; }
	}
}
