using solnerex.core.account;

namespace phoenix.data.social
{
    /// Gives the friends a chat line names: the player and the friends known by account.
    public interface IFriendFactory
    {
        Friend Self { get; }

        /// <summary>
        /// PhoenixChatMessage falls back to an offline Friend when this returns null.
        /// </summary>
        Friend GetFriendByAccountID(AccountID accountID);
    }
}
