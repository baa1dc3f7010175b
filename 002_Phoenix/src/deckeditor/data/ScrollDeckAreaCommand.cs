/*
 * Command that assigns a percent vector to a deck list's scroll position and then yields one frame
 * before completing.
 */
using System.Collections;
using UnityEngine;
using solnerex.core.commands;
using solnerex.core;
using phoenix.CardView;
using phoenix.UI.itemlist;
using phoenix.DeckEditor;

namespace deckeditor.data
{
    public class ScrollDeckAreaCommand : Command
    {
        private readonly DeckEditList deckList;
        private readonly Vector2 percent;

        public bool Success { get; private set; }

        public ScrollDeckAreaCommand(DeckEditScene scene, DeckEditList deckList, Vector2 percent)
        {
            this.deckList = deckList;
            this.percent = percent;
        }

        protected override IEnumerator execute()
        {
            // Success is set before the scroll is applied, so it is true whenever the command has
            // run.
            Success = true;

            bool runCommand = Success;
            
            if ( runCommand ) 
            {

                // Writing Scroll goes through the list's versioned property, which marks the list
                // dirty.
                deckList.Scroll = percent;
                yield return null;
            }
        }
    }
}
