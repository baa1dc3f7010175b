/*
 * Holds the player's and the opponent's decks for an event and counts every assignment to either
 * one. Version adds both counters to the base version. Any deck assignment therefore raises the
 * version that subscribers see, including null assignments made through Reset.
 */
using System;
using solnerex.core.data.composition;
using solnerex.core.deck;

namespace phoenix
{
    public class EventAvatarData : VersionedDataComponent
    {
        ulong playerDeckVersion;
        DeckComponent playerDeck;

        ulong opponentDeckVersion;
        DeckComponent opponentDeck;

        public DeckComponent PlayerDeck
        {
            get { return playerDeck; }
            // The counter increments even when the same deck is assigned again.
            set { playerDeckVersion++; playerDeck = value; }
        }
        public DeckComponent OpponentDeck
        {
            get { return opponentDeck; }
            set { opponentDeckVersion++; opponentDeck = value; }
        }

        public void Reset()
        {
            OpponentDeck = null;
            PlayerDeck = null;
        }

        public override ulong Version
        { get { return base.Version + playerDeckVersion + opponentDeckVersion; } }

        public override string ToString()
        {
            return String.Format("[EventAvatarData: PlayerDeck={0}, OpponentDeck={1}]", PlayerDeck, OpponentDeck);
        }
    }
}
