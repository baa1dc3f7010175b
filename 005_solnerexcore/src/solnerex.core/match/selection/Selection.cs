using solnerex.core.match.selection.messages;
using UnityEngine;

namespace solnerex.core.match.selection
{
    /// The choice the server offers the player now, from the offer's message until the offer ends.
    public class Selection : MonoBehaviour
    {
        public SelectionMessage OfferMessage { get; private set; }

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
        }
    }
}
