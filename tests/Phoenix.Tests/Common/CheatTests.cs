/*
 * Tests the cheat console. Text typed into an input field goes through a cheat runner built on a
 * bare panel object. Its effect is then checked through captured console output, the outgoing
 * session queue, the selection state or the draft messages sent. CheatTests wires the panel in its
 * constructor and redirects Console to a StringWriter until Dispose. combatOffer builds a combat
 * scene in which two units already have a target, for the kill cheat to take back. The parser test
 * builds archetypes directly and asks PhoenixCheatParser for IDs. AutoDraftCheatTests feeds draft
 * states through the session and follows the auto-draft cheat pick by pick.
 */
using System.Collections.Generic;
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using game.src.cheats;
using Newtonsoft.Json.Linq;
using phoenix.attributes;
using phoenix.data;
using phoenix.enums;
using solnerex.core.archetypes;
using solnerex.core.attributes;
using solnerex.core.localization;
using solnerex.core.match;
using solnerex.core.match.selection;
using solnerex.core.session;
using solnerex.core.wargServer;
using phoenix.cheats;
using phoenix.match.commands;
using solnerex.core.cheats;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Phoenix.Tests.Common
{
    public class CheatTests : TestEngine
    {
        /// <summary>
        /// Receives everything written to Console during a test; the assertions search its
        /// accumulated text.
        /// </summary>
        readonly StringWriter log = new StringWriter();
        /// <summary>
        /// Read when the field is initialized, before the constructor swaps Console output, so
        /// Dispose can put the original writer back.
        /// </summary>
        readonly TextWriter console = Console.Out;
        readonly InputField input;
        readonly RunCheatFromInputFieldText runner;

        public CheatTests()
        {
            var panel = new GameObject("CheatPanel");
            panel.AddComponent<PhoenixCheatDefinitionSource>();
            var cheats = panel.AddComponent<Cheats>();
            input = panel.AddComponent<InputField>();
            // The runner's private input and cheats fields are filled by reflection right after
            // this, since nothing else on this bare object supplies them.
            runner = panel.AddComponent<RunCheatFromInputFieldText>();
            set(runner, "input", input);
            set(runner, "cheats", cheats);
            // Redirected last, so output from building the panel is not part of the log the tests
            // read.
            Console.SetOut(log);
        }

        public override void Dispose()
        {
            // Restored before the base teardown so later tests write to the real console again.
            Console.SetOut(console);
            base.Dispose();
        }

        static void set(object target, string field, object value)
        {
            // Looks up a private instance field on the runtime type of target; a wrong name makes
            // GetField return null and the SetValue call throw NullReferenceException.
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
        }

        [Fact]
        public void ACheatTypedInTheFieldRunsItsClientCommand()
        {
            // A DebugTimer named GameTimer gives the ShowTimers cheat something to activate; the
            // expected log line names it.
            Create<DebugTimer>("GameTimer");
            input.text = "ShowTimers";
            runner.Event_RunCheatFromInput();
            // The log is read only after two frames, giving the cheat's client command time to run
            // and write.
            EngineLoop.Frame();
            EngineLoop.Frame();
            Assert.Contains("Activating gameTimer:GameTimer", log.ToString());
        }

        [Fact]
        public void AnUnknownCheatRunsNothing()
        {
            // The argument 3 plays no part: the error names only the first word, the cheat name.
            input.text = "godmode 3";
            runner.Event_RunCheatFromInput();
            EngineLoop.Frame();
            Assert.Contains("Error: Unknown cheat: godmode", log.ToString());
            // The failed lookup must not fall through to running any command.
            Assert.DoesNotContain("Activating", log.ToString());
        }
    
        /// The scene of a game in combat: the session, the selection with an attacker offer and the animated match.
        MultipleSelectionWithTargetsNode combatOffer(AsyncWargSession session, out Selection selection)
        {
            // SessionOptions is added to the provider's object before Initialize takes the test's
            // session, so what the cheat sends can be read back from that session.
            var provider = Create<SessionProvider>();
            provider.gameObject.AddComponent<SessionOptions>();
            provider.Initialize(session);
            // Game g1 is the gameID the kill test expects in the backtrack message.
            Create<AnimationMatchData>().Initialize(new GameID("g1"), new PhoenixEntities());
            selection = Create<Selection>();
            var target = new List<EntityID> { new EntityID(20) };
            // Entities 7 and 9 may each target entity 20; both share one target list, and the
            // choice callback does nothing.
            var offer = new MultipleSelectionWithTargetsNode(new Dictionary<EntityID, IList<EntityID>> { { new EntityID(7), target }, { new EntityID(9), target } }, (attacker, defender) => { });
            // Offer and choice start as the same root node.
            selection.CurrentOffer = offer;
            selection.CurrentChoice = offer;
            // Each pass picks the unit, advances to its target choice and picks 20 there, so both
            // units end with a recorded selection for the kill cheat to take back.
            foreach (var attacker in new[] { 7, 9 })
            {
                offer.Select(new EntityID(attacker));
                offer.Advance();
                ((IEntityListSelection)selection.CurrentChoice).Select(new EntityID(20));
            }
            return offer;
        }

        [Fact]
        public void KillTakesBackTheChosenAttackersSendsABacktrackForTheGameAndEndsTheOffer()
        {
            var session = new AsyncWargSession();
            Selection selection;
            var offer = combatOffer(session, out selection);

            input.text = "kill";
            runner.Event_RunCheatFromInput();
            EngineLoop.Frame();
            EngineLoop.Frame();

            // Both selections made in combatOffer are gone.
            Assert.Empty(offer.PreviousSelections);
            Assert.Null(selection.CurrentOffer);
            Assert.Null(selection.CurrentChoice);
            string json;
            Assert.True(session.TryTakeOutgoing(out json));
            // DeepEquals compares the parsed objects, so property order and spacing in the sent
            // JSON do not matter.
            Assert.True(JToken.DeepEquals(JObject.Parse("{\"type\":\"BacktrackCombatSelection\",\"gameID\":\"g1\"}"), JObject.Parse(json)));
            // Exactly one message was sent.
            Assert.False(session.TryTakeOutgoing(out json));
        }

        [Fact]
        public void KillOutsideACombatChoiceSendsNothing()
        {
            var session = new AsyncWargSession();
            Selection selection;
            combatOffer(session, out selection);
            // Only the offer is swapped for one that is not a combat node; the current choice
            // stays as combatOffer left it, and still nothing is sent.
            selection.CurrentOffer = new NotACombatChoice();

            input.text = "kill";
            runner.Event_RunCheatFromInput();
            EngineLoop.Frame();
            EngineLoop.Frame();

            string json;
            Assert.False(session.TryTakeOutgoing(out json));
        }

        /// <summary>
        /// A minimal selection root: it is its own current node, has no parent, cannot be cancelled
        /// and does nothing on advance or cancel.
        /// </summary>
        class NotACombatChoice : ISelectionRoot
        {
            public void Advance() { }
            public void Cancel() { }
            public ISelectionNode Current => this;
            public ISelectionNode Parent => null;
            public bool MayCancel => false;
        }

        /// <summary>
        /// Builds an archetype with a card type, a name and a premium flag, each read-only
        /// attribute given the same value in both of its value arguments.
        /// </summary>
        static ArchetypeComponent archetype(string id, string name, CardTypes type, bool premium = false)
        {
            var attributes = new MutableAttributes();
            attributes.Update(new IAttribute[]
            {
                new ReadOnlyAttribute<CardTypes?>(PhoenixAttributes.CardType.Key, type, type, null),
                new ReadOnlyAttribute<LocalizableText>(PhoenixAttributes.Name.Key, name, name, null),
                new ReadOnlyAttribute<bool?>(PhoenixAttributes.IsPremium.Key, premium, premium, null),
            });
            return PhoenixArchetypes.CreateArchetype(new ArchetypeID(id), attributes);
        }

        [Fact]
        public void TheCheatParserTurnsATypedCardNameOrIdIntoTheArchetypeID()
        {
            AttributeDefinitions.Initialize(PhoenixAttributes.Definitions);
            const string dragon = "6a0c6f3e-2a41-4c5e-9d0e-1f6a8c3b7d01";
            const string elder = "6a0c6f3e-2a41-4c5e-9d0e-1f6a8c3b7d02";
            const string shiny = "6a0c6f3e-2a41-4c5e-9d0e-1f6a8c3b7d03";
            const string avatar = "6a0c6f3e-2a41-4c5e-9d0e-1f6a8c3b7d04";
            // The longer elder name is listed first, so "fire drag" resolving to Fire Dragon below
            // comes from name length, not list order: both names contain fire then drag, and Fire
            // Dragon is the shorter.
            Create<Archetypes>().Set(new[]
            {
                archetype(elder, "Elder Fire Dragon of the Peaks", CardTypes.Unit),
                archetype(dragon, "Fire Dragon", CardTypes.Unit),
                archetype(shiny, "Fire Drake", CardTypes.Unit, premium: true),
                archetype(avatar, "Firestarter", CardTypes.Avatar),
            });
            var parser = new PhoenixCheatParser();
            // No other parsed arguments accompany the name.
            var none = Enumerable.Empty<Tuple<CheatArgumentDefinition, string>>();

            // the words typed match in order, in any case; the shortest name that matches wins
            Assert.Equal(dragon, parser.ParseArchetypeIDParam("fire drag", none));
            // "elder peaks" skips the words in between; only the elder dragon has both words, in
            // that order.
            Assert.Equal(elder, parser.ParseArchetypeIDParam("elder peaks", none));
            // an id is taken as it is; premium cards and avatars are not cards to give
            Assert.Equal(shiny, parser.ParseArchetypeIDParam(shiny, none));
            // "drake" matches only the premium Fire Drake, so the parser returns an empty string
            // instead.
            Assert.Equal(string.Empty, parser.ParseArchetypeIDParam("drake", none));
            // "starter" matches only the avatar Firestarter, which is refused in the same way.
            Assert.Equal(string.Empty, parser.ParseArchetypeIDParam("starter", none));
        }
    }
}

namespace Phoenix.Tests.Common
{
    using phoenix.animation.effects;
    using phoenix.cards;
    using phoenix.command;
    using phoenix.data.context;
    using phoenix.data.draft;
    using phoenix.data.events;
    using phoenix.data.league;
    using phoenix.rank;
    using phoenix.UI.MOZ;
    using solnerex.core.commands;
    using solnerex.core.deck;
    using solnerex.core.rendererManagement;
    using phoenix.notifications;
    using solnerex.core.input;
    using solnerex.core.input.compositeModule.inputDetection;
    using solnerex.core.tips.behaviours;
    using UnityEngine.EventSystems;

    /// The auto-draft cheat in a draft scene fed by the session.
    public class AutoDraftCheatTests : Phoenix.Tests.Login.SessionTest
    {
        /// <summary>
        /// Four unit archetypes; each draft offer in the test shows two of them.
        /// </summary>
        static readonly string[] Cards =
        {
            "7b2d4f10-1c3e-4a5b-8d9e-0f1a2b3c4d01", "7b2d4f10-1c3e-4a5b-8d9e-0f1a2b3c4d02",
            "7b2d4f10-1c3e-4a5b-8d9e-0f1a2b3c4d03", "7b2d4f10-1c3e-4a5b-8d9e-0f1a2b3c4d04"
        };
        /// <summary>
        /// Deck ID carried in every draft state the test sends.
        /// </summary>
        const string Deck = "5e0c1a2b-3c4d-4e5f-8a9b-0c1d2e3f4a5b";

        readonly DraftModeProvider draft;
        readonly RunCheatFromInputFieldText runner;
        readonly InputField input;

        public AutoDraftCheatTests()
        {
            // Logs in as Ada and creates the providers for the draft scene; the select effect gets
            // its watcher and spark objects through reflection.
            LogIn("Ada");
            Create<CommandExecutor>();
            Create<Archetypes>().Set(Cards.Select(card).ToArray());
            Create<Decks>().SetSource(new WargDecksSource(Provider, new PhoenixDecks(), null));
            Create<TipProvider>();
            Create<PveStarsProvider>();
            Create<PhoenixNotificationProvider>();
            Create<LeagueProvider>();
            Create<RendererManager>();
            Create<InputManager>();
            Create<EventSystem>().gameObject.AddComponent<InputDetector>();
            var effect = Create<ArchetypeSelectEffect>();
            Set(effect, "watcher", new GameObject("Moz").AddComponent<PhoenixMozWatcher>());
            Set(effect, "selectEffect", new GameObject("Sparks").AddComponent<DestroyAfter>());
            Create<GameModeProvider>();
            // The DraftContext holds the draft game mode; Dispose removes all contexts because
            // they outlive the test object.
            ContextObjectUtil.CreateContextObject("DraftContext").Add(new GameMode { Mode = GameModes.Draft });
            EngineLoop.Frame();
            // Messages sent while starting up are taken here, so later checks see only what the
            // cheat sends.
            Sent();
            // The first draft state, with two picks left and Cards[0] and Cards[1] offered,
            // arrives before the DraftModeProvider is created.
            receive(picking(2, new[] { Cards[0], Cards[1] }));
            draft = Create<DraftModeProvider>();

            var panel = new GameObject("CheatPanel");
            panel.AddComponent<PhoenixCheatDefinitionSource>();
            var cheats = panel.AddComponent<Cheats>();
            input = panel.AddComponent<InputField>();
            runner = panel.AddComponent<RunCheatFromInputFieldText>();
            Set(runner, "input", input);
            Set(runner, "cheats", cheats);
            EngineLoop.Frame();
        }

        public override void Dispose()
        {
            ContextObjectUtil.RemoveAllContexts();
            base.Dispose();
        }


        static ArchetypeComponent card(string id)
        {
            var attributes = new MutableAttributes();
            attributes.Update(new IAttribute[] { new ReadOnlyAttribute<CardTypes?>(PhoenixAttributes.CardType.Key, CardTypes.Unit, CardTypes.Unit, null) });
            return PhoenixArchetypes.CreateArchetype(new ArchetypeID(id), attributes);
        }

        void receive(string subState, params string[] picked)
        {
            // Wraps a substate in a DraftStateUpdated message for instance draft-1, with the
            // picked IDs as the general pile. Picking Cards[0] gives a pile holding just that ID;
            // with no IDs, string.Join returns an empty string and the pile is an empty array.
            Session.Receive("{\"type\":\"DraftStateUpdated\",\"instanceID\":\"draft-1\",\"state\":{\"type\":\"PhoenixUserDraftState\",\"mode\":\"PhoenixPvEDraft\"," +
                "\"subState\":" + subState + ",\"modeInfo\":{\"currentDeck\":{\"deckID\":\"" + Deck + "\",\"name\":\"Draft\",\"isValid\":true," +
                "\"piles\":{\"GeneralPile\":[" + string.Join(",", picked.Select(id => "\"" + id + "\"")) + "],\"SideboardPile\":[]}}}}}");
            EngineLoop.Frame();
        }

        static string picking(int remaining, string[] offer)
        {
            // A Picking substate for pack 1 of 1 with two cards per pack; the offer becomes the
            // choices array, its IDs joined with quote-comma-quote inside one pair of outer
            // quotes.
            return "{\"type\":\"Picking\",\"remainingPicks\":" + remaining + ",\"selectionInfo\":{\"type\":\"PhoenixDraftSelectionInfo\",\"packNum\":1," +
                "\"packSize\":2,\"packs\":1,\"choices\":[\"" + string.Join("\",\"", offer) + "\"]}}";
        }

        [Fact]
        public void AutoDraftPicksACardOfEachOfferUntilTheDraftIsDone()
        {
            input.text = "autodraft";
            runner.Event_RunCheatFromInput();

            // The cheat takes the first card offered, Cards[0], and sends it with a deck whose
            // general pile already holds it.
            var first = AwaitSent("DraftSelectionWithDeck");
            Assert.Equal("draft-1", (string)first["instanceID"]);
            Assert.Equal(new[] { Cards[0] }, first["choices"].Select(c => (string)c));
            Assert.Equal(new[] { Cards[0] }, first["deck"]["piles"]["GeneralPile"].Select(c => (string)c));

            // The server confirms Cards[0] and offers Cards[2] and Cards[3] with one pick left;
            // the cheat again takes the first.
            receive(picking(1, new[] { Cards[2], Cards[3] }), Cards[0]);
            var second = AwaitSent("DraftSelectionWithDeck");
            Assert.Equal(new[] { Cards[2] }, second["choices"].Select(c => (string)c));

            // A Playing substate ends the draft, so no further pick goes out.
            receive("{\"type\":\"Playing\",\"record\":{\"wins\":0,\"losses\":0}}", Cards[0], Cards[2]);
            EngineLoop.Frame();
            Assert.Equal(0, draft.DraftData.RemainingPicks);
            Assert.DoesNotContain(Sent(), m => (string)m["type"] == "DraftSelectionWithDeck");
        }
    }
}
