/*
 * Plays a logged-in player's draft run against the server test harness in three tests: picking
 * from the pack in the draft scene, moving a picked card to another pile before the next pick, and
 * resigning the run from the events screen. The constructor logs alice in, waits until the Draft
 * mode's state reports Drafting, and keeps that DraftEventState. Each test can then compare what
 * the client shows with what the server recorded. Each test builds only the objects it needs with
 * Create and AddComponent. It advances the engine with EngineLoop.Frame or RunUntil, so assertions
 * follow frames in which components start and server replies arrive.
 */
using solnerex.core;
using System.Linq;
using phoenix;
using phoenix.command;
using phoenix.data;
using phoenix.data.context;
using phoenix.data.draft;
using phoenix.data.events;
using phoenix.data.events.renderer;
using phoenix.Draft;
using phoenix.Draft.traditional;
using phoenix.enums;
using solnerex.core.archetypes;
using solnerex.core.data.composition;
using solnerex.core.tips.behaviours;
using UnityEngine;
using Xunit;

namespace Phoenix.Tests.Play
{
    /// alice's draft run in progress, as the server's draft service keeps it: picked from in the draft scene (a picked card
    /// moved between the piles goes with the next pick), resigned from the events screen.
    public class DraftRunTests : Server.ServerTest
    {
        /// <summary>
        /// Card ids that the assertions compare as strings; the first pack is expected to list them
        /// in the order Scout, Verdict, Sigil.
        /// </summary>
        const string Scout = "5b0c6f3e-2a41-4c5e-9d0e-1f6a8c3b7d01", Verdict = "5b0c6f3e-2a41-4c5e-9d0e-1f6a8c3b7d02", Sigil = "5b0c6f3e-2a41-4c5e-9d0e-1f6a8c3b7d03";

        /// <summary>
        /// The Draft mode's state taken from GameModeProvider once it reaches Drafting; the tests
        /// read the server-side picks, piles, run id and status from it.
        /// </summary>
        readonly DraftEventState draft;

        public DraftRunTests()
        {
            LogIn("alice", "wonderland");
            var modes = Finder.FindOrThrow<GameModeProvider>();
            // RunUntil gives up after 5 seconds, and a false result fails the constructor, so no
            // test runs against a run that is not drafting.
            Assert.True(EngineLoop.RunUntil(() => modes.GetStateForMode(GameModes.Draft).State == EventState.EventStatus.Drafting, 5f));
            draft = (DraftEventState)modes.GetStateForMode(GameModes.Draft);
        }

        [Fact]
        public void APickFromThePackGoesToTheServerWhichOffersTheRestOfThePack()
        {
            Create<TipProvider>();
            Create<phoenix.rank.PveStarsProvider>();
            // The draft scene reads its mode from a "DraftContext" context object, so that object
            // must exist with Draft set before the provider is added.
            ContextObjectUtil.CreateContextObject("DraftContext").Add(new GameMode()).Mode = GameModes.Draft;
            var scene = Create<SubscriptionProvider>("draft");
            var provider = scene.gameObject.AddComponent<DraftModeProvider>();
            // Two frames pass so the new components start and the pack data arrives before it is
            // asserted.
            EngineLoop.Frame();
            EngineLoop.Frame();
            Assert.Equal(new[] { Scout, Verdict, Sigil }, provider.DraftData.GetItems(ArchetypeSourceData.Sources.Collection).Select(id => id.ToString()));
            // Three cards in the pack and two picks left; the pick below lowers this to 1.
            Assert.Equal(2, provider.DraftData.RemainingPicks);

            // the player views the sideboard pile and picks the verdict into it
            provider.SelectItem(new ArchetypeID(Verdict), ArchetypeSourceData.Sources.Sideboard);
            // Both conditions are needed: the lower pick count shows the server took the pick, and
            // Loaded shows the new data can be read.
            Assert.True(EngineLoop.RunUntil(() => provider.DraftData.RemainingPicks == 1 && provider.DraftData.Loaded, 5f));
            Assert.Equal(new[] { Scout, Sigil }, provider.DraftData.GetItems(ArchetypeSourceData.Sources.Collection).Select(id => id.ToString()));
            Assert.Equal(new[] { Verdict }, provider.DraftData.GetItems(ArchetypeSourceData.Sources.Sideboard).Select(id => id.ToString()));
            // The server-side state holds exactly one previous pick, and its first item is the
            // card just picked.
            Assert.Equal(Verdict, draft.CurrentState.Collection.PreviousPicks.Single().Item1.ToString());
        }

        [Fact]
        public void APickedCardMovedToTheDeckGoesToTheServerThereWithTheNextPick()
        {
            Create<TipProvider>();
            Create<phoenix.rank.PveStarsProvider>();
            ContextObjectUtil.CreateContextObject("DraftContext").Add(new GameMode()).Mode = GameModes.Draft;
            var scene = Create<SubscriptionProvider>("draft");
            var provider = scene.gameObject.AddComponent<DraftModeProvider>();
            // A source button for the sideboard; clicking it later makes the sideboard the active
            // source for picks.
            var sideboard = new GameObject("sideboard").AddComponent<phoenix.Draft.renderer.DraftSourceButton>();
            sideboard.transform.SetParent(scene.transform, false);
            // isSideboard is private, so it is set by reflection to mark this button as the
            // sideboard one.
            typeof(phoenix.Draft.renderer.DraftSourceButton).GetField("isSideboard", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(sideboard, true);
            EngineLoop.Frame();
            EngineLoop.Frame();
            provider.SelectItem(new ArchetypeID(Scout), ArchetypeSourceData.Sources.Sideboard);
            Assert.True(EngineLoop.RunUntil(() => provider.DraftData.RemainingPicks == 1 && provider.DraftData.Loaded, 5f));

            // Scout, picked into the sideboard, is moved to the deck; the move is not sent on its
            // own but goes with the next pick.
            provider.MoveItem(new ArchetypeID(Scout), ArchetypeSourceData.Sources.Deck, ArchetypeSourceData.Sources.Sideboard);
            sideboard.Click(); // the sideboard in view: the next pick goes there
            // ActiveSource was just set to the sideboard by the click, so Verdict is picked there.
            provider.SelectItem(new ArchetypeID(Verdict), provider.DraftData.ActiveSource);
            // This was the second of two picks, so the server moves the run from Drafting to
            // InProgress.
            Assert.True(EngineLoop.RunUntil(() => draft.State == EventState.EventStatus.InProgress, 5f), "the picking did not end");
            // On the server, the deck card is in the pile named GeneralPile and the sideboard card
            // in SideboardPile.
            Assert.Equal(new[] { Scout }, draft.DraftState.ModeInfo.Deck.Piles["GeneralPile"].Select(id => id.ToString()));
            Assert.Equal(new[] { Verdict }, draft.DraftState.ModeInfo.Deck.Piles["SideboardPile"].Select(id => id.ToString()));
        }

        [Fact]
        public void ResigningTheRunFromTheEventsScreenEndsItOnTheServer()
        {
            EngineLoop.Frame();
            var screen = Create<SubscriptionProvider>("events");
            // The screen's data names the Draft mode, which lets EventData find the run to show
            // and to resign.
            screen.Data = new DataComposition(new GameModeData(GameModes.Draft));
            var events = screen.gameObject.AddComponent<EventData>();
            var resign = new GameObject("resign").AddComponent<ResignEventButton>();
            resign.transform.SetParent(screen.transform, false);
            EngineLoop.Frame();
            EngineLoop.Frame();
            // The last reward entry for this run lists the chest states Bronze then Silver.
            Assert.Equal(new[] { ChestRewardStates.Bronze, ChestRewardStates.Silver }, events.GetRewardData().Last());

            resign.Resign();
            // Resign sets PendingQuit at once, before the server answers.
            Assert.True(events.PendingQuit);
            // A null DraftId and the status Initial together show that the server closed the run.
            Assert.True(EngineLoop.RunUntil(() => draft.DraftId == null, 5f), "the run did not end");
            Assert.Equal(EventState.EventStatus.Initial, draft.State);
        }
    }
}
