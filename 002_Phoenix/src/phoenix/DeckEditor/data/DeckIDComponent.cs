/*
 * Attaches a deck ID to a data composition; DeckEditList checks whether this component is present
 * when it decides to hide Power cards.
 */
using UnityEngine;
using solnerex.core.data.composition;
using solnerex.core.deck;

namespace phoenix.deckeditor.data
{
    public class DeckIDComponent : DataComponent
    {
        public DeckID DeckID;

        public DeckIDComponent(DeckID DeckID)
        {
            this.DeckID = DeckID;
        }
    }
}
