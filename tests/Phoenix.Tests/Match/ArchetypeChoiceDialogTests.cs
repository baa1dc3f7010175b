/*
 * Builds the match stack by hand, wiring a reveal dialog instantiator's custom-choice renderer and
 * undo button by reflection. It then feeds the match found, the game state and a choice offer to
 * the session as JSON. Once the dialog opens with the two offered cards, it puts a bounded object
 * carrying the second card's data under the mouse and clicks it. The last outgoing message must
 * answer the offer's counter with choice 1.
 */
using System.Reflection;
using Newtonsoft.Json.Linq;
using phoenix.attributes;
using phoenix.data;
using phoenix.match;
using phoenix.match.data;
using phoenix.match.selection;
using solnerex.core;
using solnerex.core.archetypes;
using solnerex.core.attributes;
using solnerex.core.commands;
using solnerex.core.input;
using solnerex.core.match;
using solnerex.core.match.data;
using solnerex.core.match.selection;
using solnerex.core.session;
using solnerex.core.wargServer;
using UnityEngine;
using Xunit;

namespace Phoenix.Tests.Match
{
    /// The server offers a choice among cards made for it (each given by its attributes): the dialog lists them and a
    /// click on one answers the offer with its number.
    public class ArchetypeChoiceDialogTests : TestEngine
    {
        readonly AsyncWargSession session = new AsyncWargSession();

        /// <summary>
        /// Each message is followed by two frames so that it is handled before the test looks at
        /// the result.
        /// </summary>
        void receive(string json)
        {
            session.Receive(json);
            EngineLoop.Frame();
            EngineLoop.Frame();
        }

        static string game(string type, string body) { return "{\"type\":\"" + type + "\",\"gameID\":\"g1\"" + body + "}"; }

        /// <summary>
        /// Writes a card's attribute list in the server's form: each entry is an attribute key with
        /// a value, the name as a string and the cost as a bare number.
        /// </summary>
        static string card(string name, int cost)
        {
            return "[{\"name\":" + PhoenixAttributes.Name.Key + ",\"value\":\"" + name + "\"},{\"name\":" + PhoenixAttributes.Cost.Key + ",\"value\":" + cost + "}]";
        }

        [Fact]
        public void TheDialogListsTheCardsOfferedAndAClickOnOneAnswersWithItsNumber()
        {
            AttributeDefinitions.Initialize(PhoenixAttributes.Definitions);
            var sessions = StartSession(session);
            Create<Archetypes>().SetSource(new WargArchetypesSource(sessions, Finder.FindOrThrow<CommandExecutor>(), new PhoenixArchetypes(), null, 3));
            Create<InputManager>();
            var selection = Create<Selection>();
            selection.gameObject.AddComponent<PhoenixSelectionNodeOverride>();
            Create<EntitiesProvider>();
            Create<CommandParser>();
            Create<CurrentMatch>();
            Create<MatchQueues>();
            Create<AnimationMatchData>();
            Create<phoenix.match.timer.GameTimersProvider>();
            Create<phoenix.animation.StackEffectManager>();
            Create<MatchMessageConsumer>();
            Create<StackCountDisplay>();
            var dialogs = new GameObject("Dialogs");
            // Dialogs stays inactive while its components' fields are set by reflection, so those
            // components do not wake up with the dialog and undo button still unassigned.
            dialogs.SetActive(false);
            var instantiator = dialogs.AddComponent<RevealDialogInstantiator>();
            var undo = new GameObject("UndoSuppress");
            undo.SetActive(false);
            typeof(DialogSelectionResponder).GetField("undoSuppressButton", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(dialogs.AddComponent<DialogSelectionResponder>(), undo);
            var window = new GameObject("CustomChoice", typeof(Animator));
            window.SetActive(false);
            var dialog = window.AddComponent<CustomChoiceRequiredDialogRenderer>();
            dialog.ArchetypeSelectionList = Create<solnerex.core.layout.itemlist.ItemList>("choices");
            typeof(RevealDialogInstantiator).GetField("CustomChoiceDialog", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(instantiator, dialog);
            dialogs.SetActive(true);
            EngineLoop.Frame();
            receive("{\"type\":\"MatchFound\",\"gameID\":\"g1\",\"gameOptions\":{\"gameHandler\":\"PhoenixVersus\"}}");
            // Players 2 and 3 belong to accounts 1001 and 2002, both under the playmat entity 1;
            // entity 2 is the source of the offer below.
            receive(game("PhoenixSerializedGameState", ",\"playerAccounts\":[\"2002\",\"1001\"],\"entities\":[{\"entityID\":1}," +
                    "{\"entityID\":2,\"parentID\":1,\"owningPlayerID\":\"1001\"},{\"entityID\":3,\"parentID\":1,\"owningPlayerID\":\"2002\"}],\"currentAttackMap\":{},\"currentStackVFX\":{}"));

            // The answer must echo counter 6, and the button index picks the card, so Ash Wolf at
            // index 1 should be answered with choice 1.
            receive(game("ArchetypeCustomChoiceRequired", ",\"counter\":6,\"params\":{},\"sourceEntity\":2,\"buttons\":[" + card("Ember Scout", 1) + "," + card("Ash Wolf", 2) + "]"));
            for (int i = 0; i < 3; i++) EngineLoop.Frame();
            Assert.True(instantiator.RevealIsOpened);
            Assert.True(window.GetComponent<Animator>().GetBool("Open"));
            Assert.Equal(2, dialog.ArchetypeSelectionList.Data.Count);
            var wolf = dialog.RevealedArchetypes[1];
            Assert.Equal("Ash Wolf", wolf.GetOne<ArchetypeComponent>().GetAttribute(PhoenixAttributes.Name).Value);

            // The clickable card is scaled to 100 by 140 around (500, 300), so the pointer at
            // (510, 310) falls within it; its data is the wolf's composition, so a hit resolves to
            // that card.
            var shown = new GameObject("Ash Wolf");
            shown.transform.position = new Vector3(500, 300, 0);
            shown.transform.localScale = new Vector3(100, 140, 1);
            shown.AddComponent<MonoBounds>();
            shown.AddComponent<SubscriptionProvider>().Data = wolf;
            Input.mousePresent = true;
            Input.mousePosition = new Vector3(510, 310, 0);
            EngineLoop.Frame();
            // Press and release fall on separate frames so the input sees a down and then an up.
            Input.SetMouseButton(true);
            EngineLoop.Frame();
            Input.SetMouseButton(false);
            EngineLoop.Frame();

            // Only the last message written is kept, and it must be the answer.
            string json;
            JObject sent = null;
            while (session.TryTakeOutgoing(out json)) sent = JObject.Parse(json);
            Assert.True(JToken.DeepEquals(JObject.Parse("{\"type\":\"CustomChoiceMade\",\"gameID\":\"g1\",\"counter\":6,\"choice\":1}"), sent));
        }
    }
}
