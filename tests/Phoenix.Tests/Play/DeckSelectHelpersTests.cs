using System.Linq;
using phoenix.data.deck;
using phoenix.play.ui;
using solnerex.core.data;
using solnerex.core.data.composition;
using solnerex.core.deck;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Phoenix.Tests.Play
{
    /// The deck select screen's play button: usable once one of alice's decks (as the server gives them) is selected,
    /// and marking that deck as the last used; a deck without an avatar shows the default avatar's image.
    public class DeckSelectHelpersTests : Server.ServerTest
    {
        /// <summary>
        /// A fresh login per test, so this deck's last used time starts at zero.
        /// </summary>
        [Fact]
        public void ThePlayButtonWaitsForADeckAndMarksItUsed()
        {
            LogIn("alice", "wonderland");
            var times = Create<DeckLastEditedTimes>();
            var screen = Create<SubscriptionProvider>("deck select");
            var selected = new SelectedData();
            screen.Data = new DataComposition(selected);
            var play = new GameObject("play").AddComponent<Button>();
            play.transform.SetParent(screen.transform, false);
            play.gameObject.AddComponent<SetSelectableFromSelectedData>();
            var used = play.gameObject.AddComponent<SetUsedTimeForSelectedDeck>();
            // One frame with nothing selected: the button must stay unusable until a deck is
            // chosen.
            EngineLoop.Frame();
            Assert.False(play.interactable);

            // The decks as the server gives them once alice is logged in.
            var embers = Decks.Find().All.Values.First(d => d.Name == "Embers");
            selected.Selected = embers.Composition;
            EngineLoop.Frame();
            Assert.True(play.interactable);
            // Zero means the deck was never marked used; only SetTime below stamps it.
            Assert.Equal(0, times.LastTimeUsed(embers.DeckID));
            used.SetTime();
            Assert.NotEqual(0, times.LastTimeUsed(embers.DeckID));
            // Tide is looked up only for its image, never selected.
            var tide = Decks.Find().All.Values.First(d => d.Name == "Tide"); // no avatar: its image is the default avatar's
            Assert.Equal("avatars/champion", tide.Composition.GetOne<phoenix.data.Cards.ImageLookup>().ImageName);
        }
    }
}
