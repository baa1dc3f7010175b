using System.Collections;
using solnerex.core;
using solnerex.core.commands;
using solnerex.core.deck;
using solnerex.core.match.commands;
using solnerex.core.match.selection;
using phoenix.data;
using phoenix.DeckEditor.composition;
using phoenix.deckeditor.commands;
using phoenix.match.messages;
using phoenix.selection.node;
using phoenix.UI.globalNav;

namespace phoenix.match.commands
{
    /// Between games of a match: takes up the server's sideboard offer, opens the deck builder on the offered deck, and
    /// goes back to the playmat once the next game's state is in. Run by PlayMatch when the match is found sideboarding,
    /// or by the server's StartingSideboarding after a game, when the game's state is put aside for the next one's.
    public class StartingSideboard : Command
    {
        private readonly StartingSideboarding message;

        public StartingSideboard()
        {
        }

        [MessageCommandConstructor]
        public StartingSideboard(StartingSideboarding message)
        {
            this.message = message;
        }

        protected override IEnumerator execute()
        {
            var currentMatch = CurrentMatch.Find();
            // The message form only marks the match as sideboarding and starts a fresh,
            // message-less instance to do the waiting, so it finishes at once.
            if (message != null)
            {
                currentMatch.StartSideboarding();
                CommandUtil.Execute(new StartingSideboard());
                yield break;
            }

            var selection = Selection.Get();
            // Polls every frame with no time limit until the server's offer is a sideboard choice.
            while (!(selection.CurrentOffer is ISideboardChoice))
            {
                yield return null;
            }
            selection.CurrentChoice = selection.CurrentOffer;

            var offer = selection.OfferMessage as PhoenixSideboardSelectionRequired;
            // Without a typed offer or its deck, the builder still opens in sidedeck mode, with a
            // null deck.
            DeckComponent deck = offer != null && offer.Deck != null ? PhoenixDecks.Create(offer.Deck) : null;
            CommandUtil.Execute(new EditDeck(new DeckBuilderConfig(DeckBuilderConfig.Mode.Sidedeck, deck), null));

            // The playmat loads only once the next game's state has arrived.
            while (currentMatch.GameState == null)
            {
                yield return null;
            }
            yield return new SceneTransition(PhxScenes.Playmat);
        }
    }
}
