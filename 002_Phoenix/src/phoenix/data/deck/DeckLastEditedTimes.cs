using System;
using solnerex.core.deck;
using UnityEngine;

namespace phoenix.data.deck
{
    /// When each deck was last edited or played, kept in the player prefs; deck lists show the latest first.
    public class DeckLastEditedTimes : MonoBehaviour
    {
        private const string keyPrefix = "DeckLastEditedTime.";

        public long LastTimeUsed(DeckID deckID)
        {
            long time;
            // A missing or unparsable entry reads as 0, so such decks sort after every dated one.
            return long.TryParse(PlayerPrefs.GetString(keyPrefix + deckID, "0"), out time) ? time : 0;
        }

        public void SetTimeForDeck(DeckID deckID)
        {
            // PlayerPrefs has no long setter, so the UTC ticks are stored as a string.
            PlayerPrefs.SetString(keyPrefix + deckID, DateTime.UtcNow.Ticks.ToString());
            PlayerPrefs.Save();
        }
    }
}
