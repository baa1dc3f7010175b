using solnerex.core.account;
using solnerex.core.data.composition;

namespace phoenix.chat.data
{
    /// The social panel's slot for the last opponent the player's account played.
    public class LastPlayedOpponent : DataComponent
    {
        /// <summary>
        /// The account component passed in, fixed at construction.
        /// </summary>
        public readonly AccountComponent Account;

        public LastPlayedOpponent(AccountComponent account)
        {
            Account = account;
        }
    }
}
