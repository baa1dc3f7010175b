/*
 * Assembles the draft buy-in panel from parts: a SubscriptionProvider with an
 * EventFrameRankRenderer child whose DraftFrames are filled by reflection, and a
 * SetVisibleWithEventMode set to show one object for Draft only. Giving the panel the
 * BuyInDraftPrompt's data should pick the frame from alice's draft league and show the draft-only
 * object. Changing the mode inside that same data to Forge should hide the object a frame later.
 */
using System.Linq;
using phoenix.data;
using phoenix.data.events;
using phoenix.enums;
using phoenix.events.prompts;
using phoenix.data.league;
using phoenix.rank;
using solnerex.core;
using solnerex.core.data.composition;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Phoenix.Tests.League
{
    /// The draft buy-in's panel: its rank frame from alice's draft league (the servers' stand-in ranks her), and the parts
    /// shown only for the draft, hidden once the panel's mode changes.
    public class EventModeUiTests : Server.ServerTest
    {
        [Fact]
        public void TheFrameShowsTheDraftLeagueAndTheDraftsPartsFollowTheMode()
        {
            LogIn("alice", "wonderland");
            Create<PveStarsProvider>();
            var leagues = Finder.FindOrThrow<LeagueProvider>();
            // The frame reads DraftLeague, so the leagues have to be loaded before the panel gets
            // its data.
            Assert.True(EngineLoop.RunUntil(() => leagues.Initialized, 5f));
            var panel = Create<SubscriptionProvider>("buyIn");
            var frame = new GameObject("frame").AddComponent<Image>().gameObject.AddComponent<EventFrameRankRenderer>();
            frame.transform.SetParent(panel.transform, false);
            // Six separate sprite objects without textures: only their identity matters, so that
            // Assert.Same can tell which index the renderer picked.
            var frames = Enumerable.Range(0, 6).Select(_ => Sprite.Create(null, new Rect(), Vector2.zero)).ToArray();
            typeof(EventFrameRankRenderer).GetField("DraftFrames", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(frame, frames);
            var draftOnly = new GameObject("draft only");
            var visible = panel.gameObject.AddComponent<SetVisibleWithEventMode>();
            typeof(SetVisibleWithEventMode).GetField("GameObjectsToSetStatusFor", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(visible, new[] { draftOnly });
            typeof(SetVisibleWithEventMode).GetField("GameModesToSetStatusFor", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(visible, new[] { GameModes.Draft });
            // The panel's data is replaced with the prompt's data, and two frames let the renderer
            // and the visibility component react to it.
            panel.Data = new BuyInDraftPrompt().PromptData;
            EngineLoop.Frame();
            EngineLoop.Frame();

            Assert.Equal(phoenix.enums.League.InPlacement, leagues.DraftLeague.League); // her draft placement games: the rank's first frame
            Assert.Same(frames[0], frame.GetComponent<Image>().sprite);
            Assert.True(draftOnly.activeSelf);
            // The GameModeData is changed in place rather than replaced, so the visibility
            // component has to follow changes inside the data.
            panel.Data.GetOne<GameModeData>().Mode = GameModes.Forge;
            EngineLoop.Frame();
            Assert.False(draftOnly.activeSelf);
        }
    }
}
