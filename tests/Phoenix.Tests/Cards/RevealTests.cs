/*
 * Initializes a match directly from a serialized game state in which entity 4, owned by player
 * 1001, holds six cards with IDs 10 to 15. It builds a RevealDialogRenderer by hand, with a close
 * button, no-results text, a card list and two RevealWindowArrowButtons, plus a
 * RevealDialogInstantiator pointing at it. Opening the reveal on entity 4's children shows the
 * first four cards with only the next arrow. One increment shows the last two with only the
 * previous arrow. Cancelling hides the dialog, marks it closed and empties the instantiator's
 * revealed cards.
 */
using System.Linq;
using phoenix.attributes;
using phoenix.data;
using phoenix.match.messages;
using phoenix.match.selection;
using Phoenix.Tests.UI;
using solnerex.core.attributes;
using solnerex.core.layout.itemlist;
using solnerex.core.match;
using solnerex.core.match.data;
using solnerex.core.match.selection;
using solnerex.core.wargServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Phoenix.Tests.Cards
{
    /// Cards revealed in the match: RevealDialogInstantiator opens the RevealDialogRenderer on them, four at a time, its
    /// RevealWindowArrowButtons showing where more are; with no choice open, closing it puts it away.
    public class RevealTests : UiTest
    {
        [Fact]
        public void RevealedCardsArePagedFourAtATimeBetweenTheArrowsAndClosed()
        {
            AttributeDefinitions.Initialize(PhoenixAttributes.Definitions);
            StartSession(new AsyncWargSession());
            Create<EntitiesProvider>();
            Create<CurrentMatch>();
            Create<AnimationMatchData>();
            Create<Selection>();
            Create<StackCountDisplay>();
            // Six entries, IDs 10 through 15, each under entity 4 and owned by 1001; each starts
            // with a comma, so they follow entity 4 in the array.
            var cards = string.Join("", Enumerable.Range(10, 6).Select(id => ",{\"entityID\":" + id + ",\"parentID\":4,\"owningPlayerID\":\"1001\"}"));
            // The state goes straight to GameInitialized instead of arriving as a message through
            // the session.
            CurrentMatch.Find().GameInitialized(JsonFx.Json.JsonReader.Deserialize<PhoenixSerializedGameState>("{\"gameID\":\"g1\"," +
                "\"playerAccounts\":[\"1001\",\"2002\"],\"entities\":[{\"entityID\":1},{\"entityID\":2,\"parentID\":1,\"owningPlayerID\":\"1001\"}," +
                "{\"entityID\":3,\"parentID\":1,\"owningPlayerID\":\"2002\"},{\"entityID\":4,\"parentID\":2,\"owningPlayerID\":\"1001\"}" + cards + "]}"));

            var dialogs = new GameObject("dialogs");
            var reveal = new GameObject("reveal");
            reveal.SetActive(false);
            var dialog = reveal.AddComponent<RevealDialogRenderer>();
            dialog.CloseButton = Child<Button>(reveal, "Close");
            Child<Text>(dialog.CloseButton.gameObject);
            dialog.NoResultsFoundText = Child<Text>(reveal, "NoResults");
            dialog.RevealedEntitiesList = Child<ItemList>(reveal, "Cards");
            // Builds an arrow under the dialog: IncrementArrow is true for next and false for
            // previous, and the arrow's own Button object's activeSelf shows whether it is
            // offered.
            System.Func<bool, RevealWindowArrowButton> arrow = next =>
            {
                var button = Child<RevealWindowArrowButton>(reveal, next ? "Next" : "Previous");
                button.IncrementArrow = next;
                button.RevealDialog = dialog;
                button.ArrowButton = Child<Button>(button.gameObject);
                return button;
            };
            var nextArrow = arrow(true).ArrowButton.gameObject;
            var previousArrow = arrow(false).ArrowButton.gameObject;
            // Set assigns the dialog to the instantiator's private RevealDialog field.
            var instantiator = Set(dialogs.AddComponent<RevealDialogInstantiator>(), "RevealDialog", dialog);
            EngineLoop.Frame();

            var revealed = AnimationMatchData.Find().Entities.All[new EntityID(4)].Children.ToList();
            instantiator.OpenRevealDialog(revealed, true);
            EngineLoop.Frame();
            EngineLoop.Frame();
            Assert.True(instantiator.RevealIsOpened);
            Assert.True(dialog.CloseButton.gameObject.activeSelf);
            Assert.False(dialog.NoResultsFoundText.gameObject.activeSelf);
            System.Func<string[]> shown = () => dialog.RevealedEntitiesList.Data.Cast<solnerex.core.data.composition.DataComposition>().Select(c => c.GetOne<EntityComponent>().EntityID.ToString()).ToArray();
            // A page holds four cards, so 6 cards give pages 10 to 13 and 14 to 15, and only the
            // next arrow shows on the first.
            Assert.Equal(new[] { "10", "11", "12", "13" }, shown());
            Assert.True(nextArrow.activeSelf);
            Assert.False(previousArrow.activeSelf);

            dialog.IncrementList();
            EngineLoop.Frame();
            // The second page holds the remaining 6 - 4 = 2 cards, so the next arrow hides and the
            // previous one shows.
            Assert.Equal(new[] { "14", "15" }, shown());
            Assert.False(nextArrow.activeSelf);
            Assert.True(previousArrow.activeSelf);

            dialog.Cancelled();
            // Closing may take several frames, so it is waited for rather than checked at once.
            Assert.True(EngineLoop.RunUntil(() => !reveal.activeSelf, 5f), "the reveal did not close");
            Assert.False(instantiator.RevealIsOpened);
            Assert.Empty(instantiator.RevealedCards);
        }
    }
}
