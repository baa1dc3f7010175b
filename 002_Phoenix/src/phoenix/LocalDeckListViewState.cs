using solnerex.core.deck;
using UnityEngine;

namespace phoenix
{
    /// Remembers on this device which decks the player has already seen (a deck not yet seen is shown as new).
    public class LocalDeckListViewState : MonoBehaviour
    {
        private const string KeyPrefix = "deckSeen.";

        public bool HasDeckEverBeenSeen(DeckID deckID)
        {
            return PlayerPrefs.GetInt(KeyPrefix + deckID, 0) == 1;
        }

        public void SetDeckEverSeen(DeckID deckID, bool seen = true)
        {
            PlayerPrefs.SetInt(KeyPrefix + deckID, seen ? 1 : 0);
            PlayerPrefs.Save();
        }
    }
}
