/*
 * Plays campaign, campaign-select, puzzle and gauntlet flows end to end against a server. logIn
 * logs an account in and also clears the rewards screen that follows the login. mapOnLoad hooks
 * scene loading to build a play button on each AdvancedCampaign map, so tests use the button that
 * the game's own transitions lead to. The won-node test drives the match by answering offers in a
 * loop, while the nested SelectionSide moves match messages from MatchQueues into a sequence-aware
 * selection queue each frame. After the win, the test waits for the end-of-game messages and for
 * the rewards they name.
 */
using System.Linq;
using System.Reflection;
using phoenix;
using phoenix.advancedCampaign;
using phoenix.advancedCampaign.command;
using phoenix.advancedCampaign.data;
using phoenix.advancedCampaign.messages;
using phoenix.advancedCampaign.subscribers;
using phoenix.campaign;
using phoenix.campaign.data;
using phoenix.command;
using phoenix.data;
using phoenix.data.context;
using phoenix.data.rewards;
using phoenix.data.survival;
using phoenix.data.survival.messages;
using phoenix.commerce;
using phoenix.commerce.external;
using phoenix.enums;
using phoenix.match;
using phoenix.match.commands;
using phoenix.match.delorean;
using phoenix.matchmaking;
using phoenix.puzzles;
using phoenix.puzzles.data;
using phoenix.puzzles.subscribers;
using phoenix.rewards;
using phoenix.rewards.commands;
using phoenix.UI.globalNav;
using Phoenix.Tests.Server;
using solnerex.core;
using solnerex.core.account;
using solnerex.core.commands;
using solnerex.core.commerce;
using solnerex.core.data.composition;
using solnerex.core.deck;
using solnerex.core.match.data;
using solnerex.core.match.selection;
using solnerex.core.ui;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Phoenix.Tests.Campaign
{
    /// Alice's games against the server's stand-in once logged in: a campaign node's game won, the node is complete and the
    /// win (MicroCampaignGameWon, a notification) brings the node's rewards, which the match's end waits for; a gauntlet
    /// run begun with a deck, its status and its game.
    public class CampaignPlayTests : ServerTest
    {
        /// <summary>
        /// The tutorial campaign, its boss node's id, and a campaign offered for sale.
        /// </summary>
        static readonly CampaignID Tutorial = new CampaignID("cb52ce9a-86f2-4840-a82a-35444d73bd23"), Boss = new CampaignID("7d1e0000-0000-4000-8000-000000000002"),
            Embers = new CampaignID("ca3b0000-0000-4000-8000-000000000002");

        /// Logs alice (or another) in; her pending reward, shown after the login, is seen as the rewards screen's count leaves it.
        void logIn(string username = "alice", string password = "wonderland")
        {
            LogIn(username, password);
            // Each pass that finds the rewards context dismisses and acknowledges it and returns
            // false to keep looping. The wait ends once no such context is left, no transition is
            // running and the Rewards scene is not active, and it fails after ten seconds.
            Assert.True(EngineLoop.RunUntil(() =>
            {
                var shown = ContextObjectUtil.GetContextObjectByComponent<PlayerAcknowledgementState>(PresentRewardsToPlayer.ContextName);
                if (shown == null) return !Finder.FindOrThrow<TransitionMutex>().Transitioning && UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "Rewards";
                DismissContextNotification.DismissRewardsToPlayerContextNotification();
                shown.Acknowledged = true;
                return false;
            }, 10f), "the login's rewards did not end");
        }

        /// The deck select's pick of one of alice's decks.
        static DeckComponent pick(string name)
        {
            // The deck select's context appears some frames after SelectDeck runs, so the test
            // waits for it before picking.
            Assert.True(EngineLoop.RunUntil(() => ContextObjectUtil.HasContextObject(SelectDeck.ContextName), 5f));
            var picked = ContextObjectUtil.GetContextObjectByComponent<SelectedDeck>(SelectDeck.ContextName);
            picked.Deck = Decks.Find().All.Values.First(d => d.Name == name);
            // Marking the selection made only after the deck is set means the choice is complete
            // when it is taken.
            picked.SelectionMade = true;
            return picked.Deck;
        }

        /// The campaign map's play button, on the map built each time the AdvancedCampaign scene loads; the last one built.
        static System.Func<AdvancedCampaignPlayButton> mapOnLoad()
        {
            AdvancedCampaignPlayButton play = null;
            // The handler stays subscribed from here on, and each AdvancedCampaign load replaces
            // play, so the returned function always gives the latest button.
            UnityEngine.SceneManagement.SceneManager.sceneLoaded += (scene, mode) =>
            {
                if (scene.name != "AdvancedCampaign") return;
                // CurrentCampaignStateProvider sits on the same object, next to the button, to
                // supply the map data it subscribes to.
                play = new GameObject("map", typeof(SubscriptionProvider), typeof(CurrentCampaignStateProvider)).AddComponent<AdvancedCampaignPlayButton>();
                // The button's label fields are private, so each gets an empty object through
                // reflection.
                foreach (var label in new[] { "playGameLabel", "playCinematicLabel" })
                    typeof(AdvancedCampaignPlayButton).GetField(label, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(play, new GameObject(label));
            };
            return () => play;
        }

        [Fact]
        public void AWonNodesGameCompletesTheNodeAndItsRewardsArrive()
        {
            // Hooked before logging in, so the map that the login's flow opens gets its button.
            var map = mapOnLoad();
            logIn(); // alice, in the tutorial, is taken to its map
            var selection = Create<Selection>();
            Create<EntitiesProvider>();
            // SelectionSide feeds the match's selections from these queues during the game.
            Create<SelectionSide>().Queues = Create<MatchQueues>();
            // Keeps every root object, including the ones just created, across the scene loads the
            // game makes.
            foreach (var root in Object.FindObjectsOfType<Transform>()) if (root.parent == null) Object.DontDestroyOnLoad(root.gameObject);
            var campaigns = Finder.FindOrThrow<AdvancedCampaignProvider>();
            // Looked up on each call, so each check sees the node as the provider holds it at that
            // moment; Single fails if the boss id is missing or repeated.
            System.Func<DataComposition> boss = () => campaigns.All[Tutorial].GetOne<AdvancedCampaignNodeData>().GetNodesForChapter(0).Single(n => n.GetOne<NodeData>().Node == Boss);
            Assert.True(EngineLoop.RunUntil(() => campaigns.Initialized && campaigns.All.ContainsKey(Tutorial), 10f));
            Assert.False(boss().GetOne<IsCompleteData>().IsComplete);

            // the map's play button on its selected node: a node without the deck select plays with its own deck
            Assert.Equal(Boss, map().Model.Selected.GetOne<NodeData>().Node);
            map().PlayGame();
            // The game has started once the first offer is a mulligan choice.
            Assert.True(EngineLoop.RunUntil(() => selection.CurrentOffer is IMulliganChoice, 10f), "the node's game did not start");
            var match = CurrentMatch.Find();
            Assert.Equal(GameModes.Story, match.Mode);

            // each offer: attack with a unit, else play a card, else pass
            var mulligan = (IMulliganChoice)selection.CurrentOffer;
            mulligan.MakeMulliganChoice(false);
            mulligan.Root.Advance();
            SelectionWithTargetsAndActionsNode answered = null;
            // Each new offer is answered once, and answered holds the last one so a later pass
            // waits for the next offer instead of answering the same one again. The loop ends when
            // the match has an end notification, within thirty seconds.
            Assert.True(EngineLoop.RunUntil(() =>
            {
                var offer = selection.CurrentOffer as SelectionWithTargetsAndActionsNode;
                if (offer == null || offer == answered) return match.EndNotification != null;
                answered = offer;
                // Prefers the attack action, else the first listed action; with none, the offer is
                // only advanced, which passes.
                var action = offer.TargetMap.FirstOrDefault(a => a.ActionID == SelectionConstants.AttackAbility) ?? offer.TargetMap.FirstOrDefault();
                if (action != null)
                {
                    offer.Select(action.EntityID);
                    offer.Advance();
                    ((IActionSelection)selection.CurrentChoice).Select(action.ActionID);
                    offer.Advance();
                    var target = selection.CurrentChoice as IEntityListSelection;
                    // When the chosen action asks for no entity target, this pass ends without the
                    // final advance.
                    if (target == null) return false;
                    target.Select(target.AvailableSelections[0]);
                }
                offer.Advance();
                return false;
            }, 30f), "the game did not end");
            Assert.True(match.DidLocalPlayerWin());

            Assert.True(boss().GetOne<IsCompleteData>().IsComplete);
            // Waits for the match's end messages, among them the win's reward message.
            var end = new WaitForAllEndOfGameMessages();
            Run(end);
            var won = Assert.Single(end.Rewards.OfType<MicroCampaignGameWon>());
            // The win names the node's reward title, a first reward of amount 50 and an archetype
            // reward; the wallet's 300 is checked in the same step.
            Assert.Equal("node.0.2", won.RewardTitle.ID);
            Assert.Equal(50, won.Rewards[0].RewardAmount);
            Assert.Equal(300, WalletProvider.Find().Get((int)CurrencyTypes.PhoenixBux).GetValue()); // paid in
            Assert.Equal("5b0c6f3e-2a41-4c5e-9d0e-1f6a8c3b7d03", ((ArchetypeReward)won.Rewards[1]).Rewards.Single().ToString());
            // Waits for the win's rewards themselves, after which the win is among the available
            // rewards.
            var wait = new WaitForRewards(won);
            Run(wait);
            Assert.True(wait.Status().Succeeded);
            Assert.Contains(won, AvailableRewards.Get(false));
        }

        /// The campaign select's item of a campaign for sale (alice's locked one), its purchase button in gems: bought, it opens on its first node.
        [Fact]
        public void ABoughtCampaignOpensOnItsFirstNode()
        {
            var map = mapOnLoad();
            logIn();
            var campaigns = Finder.FindOrThrow<AdvancedCampaignProvider>();
            // Moves to the campaign select and waits until it is current and no transition is
            // running.
            CommandUtil.Execute(new SceneTransition(PhxScenes.CampaignSelect, string.Empty, string.Empty));
            Assert.True(EngineLoop.RunUntil(() => PhxScenesUtil.GetCurrentPhxScene() == PhxScenes.CampaignSelect && !Finder.FindOrThrow<TransitionMutex>().Transitioning, 10f));
            Assert.Equal(CampaignProgressStatus.Unstarted, campaigns.All[Embers].GetOne<AdvancedCampaignProgressData>().Status);
            Create<GoToExternalProductSuggestion>();
            var item = Create<SubscriptionProvider>("item");
            var purchase = item.gameObject.AddComponent<AdvancedCampaignPurchaseButton>();
            // The button's private field gets a Button on the item, assigned through reflection.
            typeof(AdvancedCampaignPurchaseButton).GetField("button", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(purchase, item.gameObject.AddComponent<Button>());
            item.Data = campaigns.All[Embers];
            EngineLoop.Frame();
            // The unstarted campaign for sale validates as purchasable.
            Assert.True(((ISelectableValidator)purchase).Validate());

            purchase.PurchaseCampaign();
            var first = new CampaignID("7d1e0000-0000-4000-8000-000000000031");
            // A purchase leads to the AdvancedCampaign scene, where mapOnLoad builds a button; the
            // null checks let the wait begin before that map exists.
            Assert.True(EngineLoop.RunUntil(() => map()?.Model?.Selected?.GetOne<NodeData>().Node == first, 10f), "the campaign did not open on its node");
            Assert.Equal(OpponentStatus.Available, map().Model.Selected.GetOne<NodeData>().Status);
            // The stone balance left after the purchase is 10.
            Assert.Equal(10, Finder.FindOrThrow<WalletProvider>().Get((int)CurrencyTypes.PhoenixStones).GetValue());
        }

        /// Bob's puzzle node, of the catalogue's puzzle campaign: the puzzle select lists the campaign and opens on the puzzle.
        [Fact]
        public void ThePuzzleSelectListsThePuzzleCampaignAndOpensOnItsPuzzle()
        {
            logIn("bob", "builder");
            var puzzles = Finder.FindOrThrow<PuzzleProvider>();
            var category = new CampaignID("9e220000-0000-4000-8000-000000000001");
            // Waits for the puzzle provider to hold the category with at least one node.
            Assert.True(EngineLoop.RunUntil(() => puzzles.Initialized && puzzles.All.ContainsKey(category) && puzzles.All[category].GetOne<PuzzleNodesData>().GetAllNodes().Any(), 5f));
            SubscriptionProvider screen = null;
            // Builds the puzzle select's screen whenever the Puzzles scene loads; the test then
            // waits for its data.
            UnityEngine.SceneManagement.SceneManager.sceneLoaded += (scene, mode) =>
            {
                if (scene.name == "Puzzles") screen = new GameObject("PuzzleSelect", typeof(SubscriptionProvider), typeof(PuzzleSelector)).GetComponent<SubscriptionProvider>();
            };
            CommandUtil.Execute(new SceneTransition(PhxScenes.Landing)); // the puzzle select's button is on the landing
            Assert.True(EngineLoop.RunUntil(() => PhxScenesUtil.GetCurrentPhxScene() == PhxScenes.Landing && !Finder.FindOrThrow<TransitionMutex>().Transitioning, 10f));
            new GameObject("button").AddComponent<PuzzleSelectButton>().GoToPuzzleSelect();
            Assert.True(EngineLoop.RunUntil(() => screen != null && screen.Data != null, 5f), "the puzzle select did not open");
            var model = screen.Data.GetOne<PuzzleSelectModel>();
            // Only one category is listed.
            Assert.Equal(1, model.CategoryCount);
            model.SelectCategory(puzzles.All[category]); // the category's button, through the select view
            Assert.Equal(new CampaignID("7d1e0000-0000-4000-8000-000000000021"), model.SelectedPuzzle.GetOne<NodeData>().Node);
        }

        /// As the gauntlet's launch runs it (CommonCommandsUtil): the deck picked, the run begun, then its game.
        [Fact]
        public void AGauntletRunBegunWithADeckHasItsStatusAndItsGameIsPlayedWithThatDeck()
        {
            logIn();
            Object.DontDestroyOnLoad(Create<TransactionMutex>().gameObject);
            BeginSurvival begin = null;
            // SelectDeck hands the chosen deck to the continuation, which begins the run and then
            // asks for its game; begin is kept so the server's response can be read.
            CommandUtil.Execute(new SelectDeck(GameModes.Gauntlet, s => (begin = new BeginSurvival(s)).Then(new RequestSurvivalGame())));
            var tide = pick("Tide");
            var match = CurrentMatch.Find();
            Assert.True(EngineLoop.RunUntil(() => match.InMatch, 10f), "the run's game did not start");
            Assert.True(begin.Status().Succeeded);
            var status = Assert.IsType<SurvivalInProgress>(begin.Response.Status);
            Assert.Equal(tide.DeckID, status.PlayerDeck);
            // The run's opponents: the first available, the second locked.
            var opponents = new SurvivalStatusData { Status = status }.OpponentStatuses;
            Assert.Equal(new[] { OpponentStatus.Available, OpponentStatus.Locked }, opponents.Values.Select(o => o.Status));
            Assert.Equal("gauntlet.opponent.scout", opponents[0].Name);
            Assert.Equal(GameModes.Gauntlet, match.Mode);
        }

        /// The delorean's selection side, fed from the match's queue as MatchMessageConsumer feeds the delorean.
        class SelectionSide : MonoBehaviour
        {
            /// <summary>
            /// Assigned by the test before any match starts.
            /// </summary>
            public MatchQueues Queues;
            /// <summary>
            /// Created once, on the first frame spent in a match.
            /// </summary>
            SequenceAwareSelectionQueue side;

            void Update()
            {
                var current = CurrentMatch.Find();
                // Outside a match nothing is fed.
                if (!current.InMatch) return;
                if (side == null) side = new SequenceAwareSelectionQueue(Queues.GetSelectionTimeline(), Finder.FindOrThrow<CommandExecutor>(),
                    phoenix.match.delorean.tardis.SelectionFactory.Instance);
                // Moves messages for the current game one at a time while the side is not
                // blocking; once it blocks, the rest stay queued for later frames.
                solnerex.core.match.IGameMessage message;
                while (!side.Blocking && Queues.Dequeue(current.GameID, out message)) side.Enqueue(message);
            }
        }
    }
}
