using solnerex.core.account;

namespace solnerex.core.social
{
    /// A player of the social world: its account and its presence.
    public interface ISocialUser<TPresence>
    {
        AccountID AccountID { get; }

        TPresence CurrentStatus { get; }
    }
}
