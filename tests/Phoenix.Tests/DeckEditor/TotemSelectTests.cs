/*
 * Drives the deck-select screen's totem picker from sign-in onward. It waits for the login
 * transition to finish, runs SelectDeck for the normal mode and waits for the deck-select scene.
 * It then wires up a TotemSelectView by hand. The view is expected to write the shown totem into
 * the deck-select context's SelectedTotem and to enable each arrow button by its position.
 */
using phoenix;
using phoenix.command;
using phoenix.data.context;
using phoenix.DeckEditor.dialogs;
using phoenix.enums;
using phoenix.matchmaking;
using phoenix.scenes;
using solnerex.core.archetypes;
using solnerex.core.commands;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Phoenix.Tests.DeckEditor
{
    /// The deck select's totem: bob, logged in on the stand-in, owns the two totems of its catalogue.
    public class TotemSelectTests : Phoenix.Tests.Server.ServerTest
    {
        /// <summary>
        /// Catalogue IDs of the two owned totems; the test expects Embers to be shown first and
        /// Tides after one step right.
        /// </summary>
        static readonly ArchetypeID Embers = new ArchetypeID("7c1d2e3f-0000-4000-8000-00000000a001");
        static readonly ArchetypeID Tides = new ArchetypeID("7c1d2e3f-0000-4000-8000-00000000a002");

        [Fact]
        public void TheTotemViewCyclesTheOwnedTotemsAndLeavesTheShownOneForTheDeckSelect()
        {
            LogIn("bob", "builder");
            // SelectDeck is run only once no scene transition is under way; both waits fail the
            // test if the 10f limit passes first.
            Assert.True(EngineLoop.RunUntil(() => !Object.FindObjectOfType<TransitionMutex>().Transitioning, 10f));
            CommandUtil.Execute(new SelectDeck(GameModes.Normal, s => null));
            Assert.True(EngineLoop.RunUntil(() => PhxScenesUtil.GetCurrentPhxScene() == PhxScenes.GameDeckSelect, 10f));

            var view = new GameObject("totems");
            // The object stays inactive while its private fields are filled by reflection, so the
            // view's enable-time code runs only at SetActive(true), with all five references in
            // place.
            view.SetActive(false);
            var totems = view.AddComponent<TotemSelectView>();
            foreach (var side in new[] { "left", "right", "selected" })
            {
                var provider = new GameObject(side).AddComponent<SubscriptionProvider>();
                provider.gameObject.AddComponent<Image>();
                field(side).SetValue(totems, provider);
            }
            var left = new GameObject("leftButton").AddComponent<Button>();
            var right = new GameObject("rightButton").AddComponent<Button>();
            field("leftButton").SetValue(totems, left);
            field("rightButton").SetValue(totems, right);
            view.SetActive(true);
            // One frame lets the view start up and publish the first owned totem; at the first
            // position there is nothing to the left, so the left button is off.
            EngineLoop.Frame();
            var chosen = ContextObjectUtil.GetContextObjectByComponent<SelectedTotem>(SelectDeck.ContextName);
            Assert.Equal(Embers, chosen.Totem);
            Assert.False(left.interactable);

            // Clicking right moves to the second and last totem and writes it into the same
            // SelectedTotem object; now right is disabled and left enabled.
            right.onClick.Invoke();
            Assert.Equal(Tides, chosen.Totem);
            Assert.False(right.interactable);
            Assert.True(left.interactable);
        }

        static System.Reflection.FieldInfo field(string name)
        {
            return typeof(TotemSelectView).GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        }
    }
}
