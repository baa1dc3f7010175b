/*
 * Drives the playmat's phase button through a simulated server session. The constructor creates
 * the match services the button relies on and wires a PhaseButton with its label and colour
 * component. It then replays a match start through the session: MatchFound, a main-phase game
 * state, the stack and zone introductions, and the local player as active. Each test then feeds
 * more messages and checks the label text, colour and enabled state, or it clicks the button and
 * reads the reply the session queued for sending.
 */
using System.Linq;
using Newtonsoft.Json.Linq;
using phoenix;
using phoenix.attributes;
using phoenix.data;
using phoenix.match;
using phoenix.match.selection;
using Phoenix.Tests.UI;
using solnerex.core.attributes;
using solnerex.core.eventTriggers.clientTriggers;
using solnerex.core.input;
using solnerex.core.match.data;
using solnerex.core.match.selection;
using solnerex.core.wargServer;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Phoenix.Tests.Match
{
    /// The playmat's main action button over a game in its main phase: the playmat (1) with the stack (8), the local player (2, account
    /// 1001) and the opponent (3), each with the zones cards are presented in (4-7).
    public class PhaseButtonTests : UiTest
    {
        /// <summary>
        /// The session stands in for the server connection: Receive injects an incoming message and
        /// TryTakeOutgoing yields what the client sent.
        /// </summary>
        readonly AsyncWargSession session = new AsyncWargSession();
        readonly PhaseButton button;
        readonly FreeTypePluginTextArea label;

        public PhaseButtonTests()
        {
            AttributeDefinitions.Initialize(PhoenixAttributes.Definitions);
            StartSession(session);
            Create<Selection>().gameObject.AddComponent<PhoenixSelectionNodeOverride>();
            Create<EntitiesProvider>();
            Create<CommandParser>();
            Create<CurrentMatch>();
            Create<ClientEventResponder>();
            Create<MatchQueues>();
            Create<AnimationMatchData>();
            Create<phoenix.match.timer.GameTimersProvider>();
            Create<phoenix.animation.StackEffectManager>();
            Create<MatchMessageConsumer>();
            Create<InputManager>();
            Create<TurnIndicationEffectsController>();
            Create<EventSystem>().gameObject.AddComponent<solnerex.core.input.compositeModule.CurrentInputModuleType>();

            // The face's MeshRenderer and material give the colour component something to
            // recolour; it is handed over as the colour component's "button" field.
            var face = new GameObject("button face");
            face.AddComponent<MeshRenderer>().material = new Material((Shader)null);
            var root = new GameObject("PhaseButton");
            // The root stays inactive while fields are assigned, so the components' Awake and
            // OnEnable run only at SetActive(true), with label and colour already in place.
            root.SetActive(false);
            label = Create<FreeTypePluginTextArea>("label");
            // Set writes the named field and returns the component, which is why its calls can be
            // nested and assigned directly.
            button = Set(root.AddComponent<PhaseButton>(), "label", label);
            button.buttonColor = Set(Set(root.AddComponent<PhaseButtonColor>(), "button", face), "GreenEffect", new GameObject("green effect"));
            root.SetActive(true);
            Create<PlaymatUIController>().PhaseButton = button;
            EngineLoop.Frame();

            // MatchFound must come first so that game g1 exists before any message addressed to
            // it.
            receive("{\"type\":\"MatchFound\",\"gameID\":\"g1\",\"gameOptions\":{\"gameHandler\":\"PhoenixVersus\"}}");
            receive(game("PhoenixSerializedGameState", ",\"playerAccounts\":[\"2002\",\"1001\"],\"entities\":[{\"entityID\":1,\"attributes\":" +
                "[{\"name\":" + PhoenixAttributes.Phase.Key + ",\"value\":\"MainPhase\"}]},{\"entityID\":2,\"parentID\":1,\"owningPlayerID\":\"1001\"}," +
                "{\"entityID\":3,\"parentID\":1,\"owningPlayerID\":\"2002\"},{\"entityID\":4,\"parentID\":2},{\"entityID\":5,\"parentID\":2}," +
                "{\"entityID\":6,\"parentID\":3},{\"entityID\":7,\"parentID\":3},{\"entityID\":8,\"parentID\":1}],\"currentAttackMap\":{},\"currentStackVFX\":{}"));
            receive(game("EntityIntroduced", ",\"entityID\":8,\"entityName\":\"Stack\",\"attributeMap\":[]"));
            // Even IDs are named PresentOne and odd ones PresentTwo, so player 2 gets zones 4
            // (PresentOne) and 5 (PresentTwo), and player 3 gets 6 and 7.
            for (int zone = 4; zone <= 7; zone++)
                receive(game("EntityIntroduced", ",\"entityID\":" + zone + ",\"entityName\":\"" + (zone % 2 == 0 ? "PresentOne" : "PresentTwo") + "\",\"attributeMap\":[]"));
            receive(game("ActivePlayerSet", ",\"accountID\":\"1001\""));
            // Messages are handled across frames, so the test waits up to 5 seconds for
            // AnimationMatchData to report an active player before any test starts.
            Assert.True(EngineLoop.RunUntil(() => AnimationMatchData.Find().ActivePlayer != null, 5f));
            EngineLoop.Frame();
        }

        /// <summary>
        /// Each message gets a frame of its own, so it is processed before the next one arrives.
        /// </summary>
        void receive(string json)
        {
            session.Receive(json);
            EngineLoop.Frame();
        }

        /// <summary>
        /// The fields must begin with a comma; for example, game("X", ",\"a\":1") gives
        /// {"type":"X","gameID":"g1","a":1}.
        /// </summary>
        static string game(string type, string fields) { return "{\"type\":\"" + type + "\",\"gameID\":\"g1\"" + fields + "}"; }

        [Fact]
        public void WhenTheTurnPassesTheButtonShowsTheOpponentsTurn()
        {
            // This precondition makes sure the opponent's-turn label comes from the turn change
            // and was not already showing.
            Assert.NotEqual(L.LT("match.stinger.opponentturn"), label.Text);

            receive(game("ActivePlayerSet", ",\"accountID\":\"2002\""));
            // The wait compares strings; the AccountID equality check on the next line confirms
            // the same value with the proper type.
            Assert.True(EngineLoop.RunUntil(() => AnimationMatchData.Find().ActivePlayer.ToString() == "2002", 5f));

            Assert.Equal(new solnerex.core.account.AccountID("2002"), AnimationMatchData.Find().ActivePlayer);
            Assert.Equal(L.LT("match.stinger.opponentturn"), label.Text);
            Assert.Equal(ButtonColor.Grey, button.buttonColor.CurrentColor);
        }

        [Fact]
        public void TheMainPhasesOfferEndsTheTurnAndAClickAnswersIt()
        {
            // The counter 4 sent here is the value the click's reply must echo back.
            receive(game("SelectionWithTargetsAndActionsRequired", ",\"counter\":4,\"params\":{},\"stackEmpty\":true,\"targetMap\":[]," +
                "\"prompt\":\"com.sylevia.phoenix.rules.states.MainPhase.selectCards\""));
            Assert.True(EngineLoop.RunUntil(() => Selection.Get().CurrentChoice != null, 5f));
            EngineLoop.Frame();
            Assert.Equal(L.LT("actionButton.endturn"), label.Text);
            Assert.True(button.ButtonEnabled);

            // The click handler is called directly with null pointer data; no input module is
            // involved.
            button.OnPointerClick(null);

            string json;
            Assert.True(session.TryTakeOutgoing(out json));
            // Properties that are null or arrays are dropped before comparing, so the reply only
            // has to match on type, gameID and counter.
            Assert.True(JToken.DeepEquals(JObject.Parse("{\"type\":\"SelectionWithTargetsAndActionsMade\",\"gameID\":\"g1\",\"counter\":4}"),
                new JObject(JObject.Parse(json).Properties().Where(p => p.Value.Type != JTokenType.Null && p.Value.Type != JTokenType.Array))));
        }
    }
}
