using System.Collections;
using solnerex.core;
using solnerex.core.commands;
using solnerex.core.deck;
using solnerex.core.match.selection;
using phoenix.DeckEditor.composition;
using phoenix.match.messages;
using phoenix.UI.globalNav;

namespace phoenix.match.commands
{
    /// Between games of a match: takes up the server's sideboard offer and opens the deck builder on the offered deck.
    public class StartingSideboard : Command
    {
        protected override IEnumerator execute()
        {
            var selection = Selection.Get();
            selection.CurrentChoice = selection.CurrentOffer;

            var offer = selection.OfferMessage as PhoenixSideboardSelectionRequired;
            DeckComponent deck = offer != null && offer.Deck != null ? PhoenixDecks.Create(offer.Deck) : null;
            Finder.FindOrThrow<EditDeckProvider>().Config = new DeckBuilderConfig(DeckBuilderConfig.Mode.Sidedeck, deck);

            yield return new SceneTransition(PhxScenes.DeckBuilder);
        }
    }
}
