using solnerex.core.match.selection.messages;
using UnityEngine;

namespace solnerex.core.match.selection
{
    /// The choice the server offers the player now, from the offer's message until the offer ends.
    public class Selection : MonoBehaviour
    {
        public SelectionMessage OfferMessage { get; private set; }

        /// The root node of the offer, or null when none is open.
        public ISelectionNode CurrentOffer { get; set; }

        /// The node of the offer the player is answering now, or null.
        public ISelectionNode CurrentChoice { get; set; }

        public static Selection Get()
        {
            return Finder.FindOrThrow<Selection>();
        }

        public void BeginOffer(SelectionMessage message)
        {
            OfferMessage = message;
        }

        public void EndOffer()
        {
            OfferMessage = null;
            CurrentOffer = null;
            CurrentChoice = null;
        }
    }
}
