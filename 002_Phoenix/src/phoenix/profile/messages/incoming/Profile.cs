using System.Collections.Generic;
using solnerex.core.attributes;
using solnerex.core.account;
using JsonFx.Json;

namespace phoenix.profile.messages.incoming
{
    /// <summary>
    /// Profile message received from Server
    /// </summary>
    [solnerex.core.data.JSON.SolnerexJsonMessage(false)]
    public class Profile : NetworkMessageEvent
    {
        /// <summary>
        /// Identifier of the account(profile)
        /// </summary>
        [JsonName("accountID")]
        public AccountID AccountID;

        /// <summary>
        /// Dictionary of Stats for the player.
        /// </summary>
        [JsonName("stats")]
        public MutableAttributes Attributes = new MutableAttributes();

        /// <summary>
        /// Collection statistics sent with the profile; unlike Attributes it has no initializer, so
        /// it stays null unless the message sets it.
        /// </summary>
        [JsonName("collectionStats")]
        public CollectionStats CollectionStats;

        /// <summary>
        /// No initializer: stays null unless the message carries a match history.
        /// </summary>
        [JsonName("matchHistory")]
        public MatchHistoryItem[] MatchHistory;
    }
}
