/*
 * Checks that tutorial arrow commands from the server open and close the arrow over an entity's
 * card, and that two UI audio components behave as expected. The arrow tests call board() first.
 * It builds the match, input and renderer components, adds the arrow object, then feeds a
 * MatchFound and a serialized game state through receive(). receive() pushes one JSON message into
 * the shared session and runs one frame, so the consumers handle it before the next step. The
 * audio tests write clip files under Resources, start sounds and inspect the AudioSources under
 * the AudioController instance.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using phoenix.attributes;
using phoenix.audio;
using phoenix.compositional.text;
using phoenix.data;
using phoenix.match;
using phoenix.match.clickanddrag;
using solnerex.core;
using solnerex.core.attributes;
using solnerex.core.data.composition;
using solnerex.core.input;
using solnerex.core.match;
using solnerex.core.match.data;
using solnerex.core.match.selection;
using solnerex.core.rendererManagement;
using solnerex.core.rendererManagement.configData;
using solnerex.core.session;
using solnerex.core.wargServer;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Phoenix.Tests.Tutorial
{
    /// The server's tutorial arrows reach the TutorialArrow through the match's animations; UI sounds play for their clip's length.
    public class TutorialArrowAndSoundTests : TestEngine
    {
        /// <summary>
        /// Shared by board(), which hands it to StartSession, and by receive(), which feeds it
        /// messages.
        /// </summary>
        readonly AsyncWargSession session = new AsyncWargSession();

        void receive(string json)
        {
            session.Receive(json);
            // One frame per message; anything that needs more time is waited for with RunUntil.
            EngineLoop.Frame();
        }

        /// <summary>
        /// The action is spliced in raw, so it must already be a JSON object. The gameID g1 matches
        /// the MatchFound message sent in board().
        /// </summary>
        static string clientAction(string action) { return "{\"type\":\"RunClientAction\",\"gameID\":\"g1\",\"clientAction\":" + action + "}"; }

        /// The board's layout: entity 4's card at (2, 0, 3).
        class Layout : RenderRequester
        {
            public override int Layer { get { return 0; } }

            /// <summary>
            /// Places entity 4's card whenever the renderer asks for cards. It reads entity 4 from
            /// the animation data, so it depends on the game state having introduced that entity.
            /// </summary>
            protected override void updateCards(IDictionary<DataComposition, VisibilityConfiguration> cards)
            {
                var card = Finder.FindOrThrow<AnimationMatchData>().Entities.All[new EntityID(4)].Composition;
                // shown() projects this same point (2, 0, 3), so the two positions must stay
                // equal.
                setVisibility(cards, card, new GlobalTransform(new Vector3(2, 0, 3), Vector3.one, Quaternion.identity), true);
            }
        }

        Camera camera;
        GameObject arrow;

        /// A game begun, entity 4's card on the board, and the tutorial arrow.
        void board()
        {
            AttributeDefinitions.Initialize(PhoenixAttributes.Definitions);
            StartSession(session);
            Create<InputManager>();
            Create<ClickAndDrag>();
            Create<Selection>();
            Create<EntitiesProvider>();
            Create<CommandParser>();
            Create<CurrentMatch>();
            Create<MatchQueues>();
            Create<AnimationMatchData>();
            Create<phoenix.match.timer.GameTimersProvider>();
            Create<phoenix.animation.StackEffectManager>();
            Create<MatchMessageConsumer>();
            Create<RendererManager>();
            Create<Layout>();
            // The MainCamera tag is the one Unity's Camera.main looks for, and shown() projects
            // the card's position through this camera.
            camera = Create<Camera>("Main Camera");
            camera.tag = "MainCamera";
            // RectTransform and Animator are added up front because shown() reads anchorMin and
            // the "open" flag from them.
            arrow = new GameObject("TutorialArrow", typeof(RectTransform), typeof(Animator));
            arrow.AddComponent<TutorialArrow>();
            // Runs a frame so the created components start up before any message arrives.
            EngineLoop.Frame();
            receive("{\"type\":\"MatchFound\",\"gameID\":\"g1\",\"gameOptions\":{\"gameHandler\":\"PhoenixVersus\"}}");
            // Entity 1 is the root, 2 and 3 are the players owned by 1001 and 2002, and 4 sits
            // under player 2, owned by 1001.
            receive("{\"type\":\"PhoenixSerializedGameState\",\"gameID\":\"g1\",\"playerAccounts\":[\"2002\",\"1001\"],\"entities\":[{\"entityID\":1}," +
                    "{\"entityID\":2,\"parentID\":1,\"owningPlayerID\":\"1001\"},{\"entityID\":3,\"parentID\":1,\"owningPlayerID\":\"2002\"}," +
                    "{\"entityID\":4,\"parentID\":2,\"owningPlayerID\":\"1001\"}],\"currentAttackMap\":{},\"currentStackVFX\":{}}");
        }

        /// The arrow opens at entity 4's card with the label.
        Animator shown(string label)
        {
            var animator = arrow.GetComponent<Animator>();
            // Gives the arrow up to one second to set "open"; RunUntil returns false if it never
            // does.
            Assert.True(EngineLoop.RunUntil(() => animator.GetBool("open"), 1f));
            // Only x and y of the viewport point are compared with anchorMin; the depth in z is
            // dropped.
            var at = camera.WorldToViewportPoint(new Vector3(2, 0, 3));
            Assert.Equal(new Vector2(at.x, at.y), arrow.GetComponent<RectTransform>().anchorMin);
            Assert.Equal(label, arrow.GetComponent<ObjectText>().Text);
            return animator;
        }

        [Fact]
        public void TheServersArrowPointsAtTheEntitysCardUntilItIsHidden()
        {
            board();
            // The handle a1 is what the later HideArrow names to close this arrow.
            receive(clientAction("{\"type\":\"ShowArrow\",\"entityIDs\":[4],\"handle\":\"a1\",\"label\":\"Attack with it\",\"waitMilliseconds\":0}"));
            var animator = shown("Attack with it");

            receive(clientAction("{\"type\":\"HideArrow\",\"handle\":\"a1\"}"));
            Assert.True(EngineLoop.RunUntil(() => !animator.GetBool("open"), 1f));
        }

        [Fact]
        public void TheServersArrowUntilInputPointsAtTheEntitysCardUntilThePlayerPresses()
        {
            board();
            receive(clientAction("{\"type\":\"ShowArrowUntilInput\",\"entityIDs\":[4],\"handle\":\"a2\",\"label\":\"Click to go on\",\"waitMilliseconds\":0}"));
            var animator = shown("Click to go on");
            // Ten frames without input must leave the arrow open, which tells this command apart
            // from a timed close.
            for (int i = 0; i < 10; i++) EngineLoop.Frame();
            Assert.True(animator.GetBool("open"));

            // A mouse press is the input that ends ShowArrowUntilInput.
            Input.SetMouseButton(true);
            Assert.True(EngineLoop.RunUntil(() => !animator.GetBool("open"), 1f));
        }

        static void clip(string name, float seconds)
        {
            var folder = Path.Combine(Application.dataPath, "Resources");
            Directory.CreateDirectory(folder);
            // The invariant culture writes 0.5 as "0.5" whatever the machine's locale, where some
            // locales would write "0,5".
            File.WriteAllText(Path.Combine(folder, name + ".ogg"), seconds.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }

        static AudioSource playing(string name)
        {
            // Returns the first playing source with that name, or null when none is playing.
            return AudioController.Instance.GetComponentsInChildren<AudioSource>().FirstOrDefault(a => a.name == name && a.isPlaying);
        }

        [Fact]
        public void AClickPlaysTheButtonsSoundAfterStoppingItsCategory()
        {
            Create<InputManager>();
            clip("ui.click", 0.5f);
            clip("ui.music", 30f);
            // NewCategory creates "UI", and GetCategory then fetches that same category to add the
            // music.
            AudioController.NewCategory("UI").Items.Add("ui.click");
            AudioController.GetCategory("UI").Items.Add("ui.music");
            // The music is started first so the test can see the click stop the "UI" category.
            AudioController.Play("ui.music");
            var button = Create<UnityEngine.UI.Button>("Play");
            var sound = button.gameObject.AddComponent<PlayAudioOnClick>();
            sound.MouseUpSoundName = "ui.click";
            sound.PlayAttached = true;
            sound.CategoryToStop = "UI";
            EngineLoop.Frame();

            // Calls every click handler on the button directly with a left-button event, without
            // going through an EventSystem.
            foreach (var handler in button.GetComponents<IPointerClickHandler>()) handler.OnPointerClick(new PointerEventData(null) { button = PointerEventData.InputButton.Left });
            EngineLoop.Frame();
            // With PlayAttached set, the click's AudioSource is looked up under the button itself.
            var click = button.GetComponentInChildren<AudioSource>();
            Assert.Equal("ui.click", click.name);
            Assert.True(click.isPlaying);
            Assert.Null(playing("ui.music"));
        }

        [Fact]
        public void TheCallbackIsRaisedWhenTheSoundHasPlayedOut()
        {
            clip("vo.welcome", 0.5f);
            var player = Create<PlayAudioWithCallback>();
            var finished = 0;
            ((UnityEngine.Events.UnityEvent)typeof(PlayAudioWithCallback).GetField("onAudioFinished", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(player)).AddListener(() => finished++);
            var started = Time.time;

            player.Play("vo.welcome");
            EngineLoop.Frame();
            Assert.NotNull(playing("vo.welcome"));
            Assert.Equal(0, finished);
            Assert.True(EngineLoop.RunUntil(() => finished == 1, 2f));
            // The callback must not come before the clip's 0.5 seconds have passed.
            Assert.True(Time.time - started >= 0.5f);
        }
    }
}
