/*
 * Plays a draft best of three against a test server, with the logged-in account's draft data
 * switched to its playing state first. The selection services are created and kept across scene
 * loads. A sceneLoaded handler builds the deck edit scene and its save button when the deck
 * builder loads, and hands both back to the test through captured variables. SelectionSide pumps
 * the match queue into a selection queue each frame, building a fresh one whenever the game ID
 * changes. The test resigns game one, edits and saves the sideboard, and checks that game two's
 * cards add up to the saved deck.
 */
using System.Linq;
using deckeditor.data;
using phoenix;
using phoenix.command;
using phoenix.scenes;
using phoenix.data;
using phoenix.data.deck;
using phoenix.data.events;
using phoenix.DeckEditor.exitFlow;
using phoenix.Draft.traditional;
using phoenix.match;
using phoenix.match.delorean;
using phoenix.match.commands;
using phoenix.match.selection;
using phoenix.selection.node;
using phoenix.UI.globalNav;
using solnerex.core;
using solnerex.core.account;
using solnerex.core.archetypes;
using solnerex.core.commands;
using solnerex.core.deck;
using solnerex.core.draft;
using solnerex.core.match.data;
using solnerex.core.match.selection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace Phoenix.Tests.Match
{
    /// A draft run's best of three against the stand-in's computer, as the game asks for it (RequestDraftGame): the match's
    /// queue hands the server's messages to the delorean's selection side (the playmat's animations are not built here).
    /// After the first game the server offers the sideboard; StartingSideboard (run by the server's StartingSideboarding,
    /// or by PlayMatch for a match found sideboarding) opens the deck builder in its sideboard mode, the deck saved there
    /// goes to the server, which answers SideboardSaved, and the second game is dealt from it.
    public class SideboardTests : Phoenix.Tests.Server.ServerTest
    {
        /// <summary>
        /// The winner map key that the server uses for the computer opponent.
        /// </summary>
        static readonly AccountID Computer = new AccountID("0");
        /// <summary>
        /// The card taken out of the deck during sideboarding.
        /// </summary>
        static readonly ArchetypeID Verdict = new ArchetypeID("5b0c6f3e-2a41-4c5e-9d0e-1f6a8c3b7d02");

        [Fact]
        public void BetweenTheGamesOfABestOfThreeTheDeckSavedInTheSideboardIsTheNextGamesDeck()
        {
            // The gateway data is edited before logging in, so the draft is already in the playing
            // state.
            Gateway.Data["drafts"]["1001"][0]["state"]["subState"]["type"] = "Playing"; // alice's run past its picks
            LogIn("alice", "wonderland");
            var selection = Create<Selection>();
            selection.gameObject.AddComponent<PhoenixSelectionNodeOverride>();
            Create<EntitiesProvider>();
            var side = Create<SelectionSide>();
            side.Queues = Create<MatchQueues>();
            Create<EditDeckProvider>();
            Create<LocalDeckListViewState>();
            Create<DeckLastEditedTimes>();
            // Every root object is marked DontDestroyOnLoad so that loading the deck builder scene
            // does not remove the match and selection services.
            foreach (var root in Object.FindObjectsOfType<Transform>()) if (root.parent == null) Object.DontDestroyOnLoad(root.gameObject);
            DeckEditScene scene = null;
            SaveDeckButton save = null;
            // The handler ignores every scene but the deck builder. It builds its root inactive so
            // the save button's private fields are set before its components wake.
            UnityEngine.Events.UnityAction<UnityEngine.SceneManagement.Scene, UnityEngine.SceneManagement.LoadSceneMode> build = (loaded, mode) =>
            {
                if (loaded.name != PhxScenes.DeckBuilder.GetSceneNameForPhxScene()) return;
                var root = new GameObject("DeckEditScene");
                root.SetActive(false);
                root.AddComponent<SubscriptionProvider>();
                scene = root.AddComponent<DeckEditScene>();
                root.AddComponent<SideDeckSaver>();
                save = new GameObject("save").AddComponent<SaveDeckButton>();
                save.transform.SetParent(root.transform, false);
                set(save, "LegalButton", new GameObject("legal").AddComponent<Button>());
                set(save, "IllegalButton", new GameObject("illegal").AddComponent<Button>());
                root.SetActive(true);
            };
            // The handler is attached for the whole test and removed in the finally block, so it
            // cannot outlive a failing run.
            UnityEngine.SceneManagement.SceneManager.sceneLoaded += build;
            try
            {
                EngineLoop.Frame();
                // First throws if no deck named Embers exists.
                var embers = Decks.Find().All.Values.First(d => d.Name == "Embers");
                CommandUtil.Execute(new RequestDraftGame(new DraftEntryID("draft-1001-1"), embers.ToSerializableDeck()));
                // The first game counts as dealt once the mulligan offer arrives.
                Assert.True(EngineLoop.RunUntil(() => selection.CurrentOffer is IMulliganChoice, 10f), "the first game did not come");
                var match = CurrentMatch.Find();
                var first = match.GameID;
                Assert.True(match.MultigameMatch);

                // Resigning loses game one, which is the computer's single win checked later.
                match.Resign();
                Assert.True(EngineLoop.RunUntil(() => selection.CurrentOffer is ISideboardChoice, 10f), "the sideboard was not offered");
                var choice = (ISideboardChoice)selection.CurrentOffer;
                Assert.True(choice.CanChooseOrder); // alice lost
                CommandUtil.Execute(new StartingSideboard());
                // The wait needs both conditions: save is set only once the builder scene is
                // built, and the current choice must return to the sideboard choice.
                Assert.True(EngineLoop.RunUntil(() => save != null && selection.CurrentChoice == choice, 10f), "the deck builder did not open");
                EngineLoop.Frame();
                Assert.True(DeckEditScene.Sidedecking);

                scene.Model.MoveFromDeck(Verdict);
                // The choice is not ready until the edited deck is saved and the server answers.
                Assert.False(choice.IsReady);
                // This total is compared at the end with game two's hand plus deck.
                int kept = scene.Model.Deck.CardCounts.Values.Sum(); // with the powers the builder added
                Assert.Equal(1, scene.Model.Deck.CardCounts[Verdict]);
                save.Save();
                // Game two is recognised by a ready choice and a game ID different from the first
                // game's.
                Assert.True(EngineLoop.RunUntil(() => choice.IsReady && match.GameID != first, 10f), "the second game did not come");
                Assert.Equal(2, match.GameNumber);
                Assert.Equal(1, match.SidedeckData.GetOne<WinLossData>().WinnerMap[Computer]);
                Assert.True(EngineLoop.RunUntil(() => selection.CurrentOffer is IMulliganChoice, 10f));
                // Player 1's hand and deck in the new timeline must hold exactly the saved deck's
                // count.
                var alice = side.Queues.GetSelectionTimeline().Entities.Player1;
                Assert.Equal(kept, alice.Hand.Children.Count + alice.Deck.Children.Count);
            }
            finally
            {
                UnityEngine.SceneManagement.SceneManager.sceneLoaded -= build;
            }
        }

        /// The delorean's selection side of the current game, fed from the match's queue as MatchMessageConsumer feeds it.
        class SelectionSide : MonoBehaviour
        {
            public MatchQueues Queues;
            SequenceAwareSelectionQueue side;
            /// <summary>
            /// The game the current selection queue was built for; a different current game ID
            /// triggers a rebuild.
            /// </summary>
            solnerex.core.match.GameID game;

            void Update()
            {
                var current = CurrentMatch.Find();
                // Nothing is pumped outside a match or before the timeline exists.
                if (!current.InMatch || Queues.GetSelectionTimeline() == null) return; // the game's first message makes its timeline
                // A new game ID means a new timeline, so the old selection queue is replaced
                // instead of being fed the next game's messages.
                if (game != current.GameID)
                {
                    game = current.GameID;
                    side = new SequenceAwareSelectionQueue(Queues.GetSelectionTimeline(), Finder.FindOrThrow<CommandExecutor>(),
                        phoenix.match.delorean.tardis.SelectionFactory.Instance);
                }
                solnerex.core.match.IGameMessage message;
                while (!side.Blocking && Queues.Dequeue(game, out message)) side.Enqueue(message);
            }
        }

        /// <summary>
        /// Writes a private instance field by reflection. If no such field exists, GetField returns
        /// null and SetValue throws.
        /// </summary>
        static void set(object target, string field, object value)
        {
            target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(target, value);
        }
    }
}
