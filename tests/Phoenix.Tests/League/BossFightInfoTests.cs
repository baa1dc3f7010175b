using System.Linq;
using System.Text.Json.Nodes;
using phoenix;
using phoenix.data;
using phoenix.enums;
using phoenix.match.commands;
using phoenix.play.commands;
using phoenix.UI.prompt;
using Phoenix.Tests.Server;
using solnerex.core.commands;
using solnerex.core.deck;
using solnerex.core.ui.prompt.behaviours;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Phoenix.Tests.League
{
    /// The info prompt of a game's start: the stand-in's computer is a boss whose avatar has game text, so StartGame
    /// shows BossFightInfo on the playmat's prompter (its view looked up by the prompt's name) with the boss' data and
    /// the game's mode, until the player dismisses it.
    public class BossFightInfoTests : ServerTest
    {
        const string Power = "Each turn the Warden deals 1 damage to you.";

        abstract class Views : UI.UiTest
        {
            /// The playmat's prompter with a BossFightInfo view that shows the boss' game text.
            public static GenericPrompter Playmat()
            {
                var view = View("BossFightInfo");
                view.AddComponent<DismissablePromptBehaviour>();
                Child<Text>(view, "GameText").gameObject.AddComponent<PlaymatAvatarGametextRenderer>();
                return Prompter(new[] { PhoenixModalScope.Playmat }, view);
            }

            public static GameObject ShownBy(GenericPrompter prompter) { return Shown(prompter); }
        }

        [Fact]
        public void TheBossInfoIsShownAtTheGamesStartUntilDismissed()
        {
            // Gives the computer's avatar the game text that the info prompt shows and the test
            // reads back.
            Gateway.Data["computer"]["avatar"] = JsonNode.Parse("[{\"name\":183,\"value\":\"Ember Warden\"},{\"name\":156,\"value\":\"" + Power + "\"}]");
            LogIn("alice", "wonderland");
            Playmat.MatchObjects();
            GenericPrompter prompter = null;
            // The prompter is built only once the playmat scene has loaded, because that load
            // destroys objects that were not kept.
            SceneManager.sceneLoaded += (scene, mode) => { if (scene.name == PhxScenes.Playmat.GetSceneNameForPhxScene()) prompter = Views.Playmat(); };
            Playmat.BuildOnLoad(); // the playmat scene's objects: the avatars' intro among them

            var deck = Decks.Find().All.Values.First(d => d.Name == "Embers").ToSerializableDeck();
            CommandUtil.Execute(new RequestMatch(deck, QueueName.PhoenixSinglePlayer, GameModes.Casual).Then(new PlayMatch()));
            Assert.True(EngineLoop.RunUntil(() => prompter != null && Views.ShownBy(prompter) != null, 30f), "no boss info");
            var shown = Views.ShownBy(prompter);
            var text = shown.GetComponentInChildren<Text>();
            // The renderer fills the text after the prompt appears. If it never fills, the Equal
            // below fails.
            EngineLoop.RunUntil(() => text.text != "", 5f);
            Assert.Equal(Power, text.text);
            // The prompt's data carries the mode of the match being played.
            Assert.Equal(CurrentMatch.Find().Mode, shown.GetComponent<SubscriptionProvider>().Data.GetOne<phoenix.Draft.datacomponents.EventRank>().Mode);
            // Sixty frames without input: the prompt does not close on its own.
            for (var frame = 0; frame < 60; frame++) EngineLoop.Frame();
            Assert.True(prompter.IsPrompting); // until the player dismisses it

            shown.GetComponent<DismissablePromptBehaviour>().Event_Dismiss();
            Assert.True(EngineLoop.RunUntil(() => !prompter.IsPrompting, 10f), "not dismissed");
        }
    }
}
