/*
 * SetTime reads the DeckID from the selected composition's DeckComponent and records the time for
 * that deck in DeckLastEditedTimes.
 */
using solnerex.core;
using solnerex.core.data;
using phoenix.data.deck;
using UnityEngine;

namespace phoenix.play.ui
{
    public class SetUsedTimeForSelectedDeck : Subscriber<SelectedData>
    {
        public SetUsedTimeForSelectedDeck()
        {
        }

        public void SetTime()
        {
            // A selection holding a DeckComponent has to exist when this is called.
            var deckID = model.Selected.GetOne<solnerex.core.deck.DeckComponent>().DeckID;
            Finder.FindOrThrow<DeckLastEditedTimes>().SetTimeForDeck(deckID);
        }
    }
}
