using System.Collections;
using solnerex.core.commands;
using solnerex.core.match.selection.messages;

namespace solnerex.core.match.selection
{
    /// Puts the server's offer before the player: the offer's message becomes the Selection's current offer.
    public class SelectionOffer : Command
    {
        private readonly SelectionMessage message;

        public SelectionOffer(SelectionMessage message)
        {
            this.message = message;
        }

        protected override IEnumerator execute()
        {
            Selection.Get().BeginOffer(message);
            yield break;
        }
    }
}
