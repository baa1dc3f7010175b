using System.Linq;
using phoenix;
using phoenix.data;
using phoenix.data.league;
using phoenix.enums;
using phoenix.league;
using phoenix.match;
using phoenix.match.commands;
using phoenix.match.data;
using phoenix.match.selection;
using phoenix.play.commands;
using phoenix.UI;
using Phoenix.Tests.Server;
using solnerex.core.commands;
using solnerex.core.deck;
using solnerex.core.eventTriggers.clientTriggers;
using solnerex.core.match.data;
using solnerex.core.match.selection;
using solnerex.core.matchmaking.messages.outgoing;
using solnerex.core.notifications;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Phoenix.Tests.League
{
    /// A ranked game played to its end: alice and bob meet in the ranked queue of the servers' stand-in, alice resigns on
    /// the playmat; her standing's LeagueRank (a notification naming the game) comes before the results, and ShowRankUp
    /// gives the playmat's rank-up display her progress, whose bar the end screen's animation then runs down.
    public class RankedGameEndTests : ServerTest
    {
        [Fact]
        public void AResignedRankedGameShowsTheLeagueProgressAndTheEndScreenAnimatesTheLoss()
        {
            LogIn("alice", "wonderland");
            var bob = Connect("bob", "builder");
            Playmat.MatchObjects();

            var built = Playmat.BuildOnLoad();
            var deck = Decks.Find().All.Values.First(d => d.Name == "Embers").ToSerializableDeck();
            // Requests the ranked one-versus-one queue, then plays the match it finds.
            CommandUtil.Execute(new RequestMatch(deck, QueueName.PhoenixOneVsOne, GameModes.Ranked).Then(new PlayMatch()));
            var queue = solnerex.core.matchmaking.MatchmakingProvider.Find();
            Assert.True(EngineLoop.RunUntil(() => queue.Current != null && queue.Current.Status == solnerex.core.matchmaking.Statuses.InQueue, 5f), "not queued");
            // Bob joins the same queue by name, so the two are matched.
            bob.Write(new RequestQueueMatch(new SerializableDeck { Name = "Stone" }, QueueName.PhoenixOneVsOne.ToString(), null));
            Playmat playmat = null;
            // Keep being interactable marks the playmat as ready; allowed up to 60 seconds.
            Assert.True(EngineLoop.RunUntil(() => (playmat = built()) != null && playmat.Keep != null && playmat.Keep.interactable, 60f), "the playmat did not load");
            var match = CurrentMatch.Find();
            Assert.Equal(GameModes.Ranked, match.Mode);
            Assert.True(match.IsPVPGame);

            // the end screen's league progress, as the playmat scene holds it: the rank-up display, its bars' animation,
            // and the result animation's end event that starts it
            var screen = new GameObject("RankUp").AddComponent<RankUpProvider>();
            var bars = new GameObject("RankDelta");
            bars.transform.SetParent(screen.transform, false);
            var delta = bars.AddComponent<AnimateEndGameRankDelta>();
            Image top = new GameObject("top").AddComponent<Image>(), bottom = new GameObject("bottom").AddComponent<Image>();
            var animator = bars.AddComponent<Animator>();
            // Set returns its target, so the three fields are set in a chain on the same
            // component.
            Set(Set(Set(delta, "topSlider", top), "bottomSlider", bottom), "animator", animator);
            var resultAnimation = Set(screen.gameObject.AddComponent<DoActionPostGameResultAnim>(), "rankDeltaAnimator", delta);

            CommandUtil.Execute(new ResignMatchCommand(match.GameID));
            Assert.True(EngineLoop.RunUntil(() => !match.InMatch, 60f), "the match did not end");
            Assert.True(EngineLoop.RunUntil(() => delta.Model != null, 20f), "ShowRankUp gave the display nothing");
            Assert.Equal(625f, Object.FindObjectOfType<LeagueProvider>().Constructed.NewScore); // 650, less the loss's 25
            Assert.DoesNotContain(Object.FindObjectOfType<Notifications>().All, n => n.Payload is phoenix.data.league.messages.LeagueRank); // shown: acknowledged
            Assert.Equal(0.5f, top.fillAmount, 3); // Gold3 (600-700): from 650
            Assert.True(animator.GetBool("Loss"));

            resultAnimation.Event_GameResultAnimComplete();
            for (var frame = 0; frame < 90; frame++) EngineLoop.Frame(); // its delay, then each bar's second
            Assert.InRange(top.fillAmount, 0.25f, 0.45f); // on its way down to 625
            Assert.InRange(bottom.fillAmount, 0.25f, 0.45f);
        }

        static T Set<T>(T target, string field, object value) where T : Component
        {
            // DeclaredOnly finds only fields declared on that exact type, so the loop walks up the
            // base types to reach inherited private fields.
            for (var type = target.GetType(); type != null; type = type.BaseType)
            {
                var f = type.GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.DeclaredOnly);
                if (f != null) { f.SetValue(target, value); return target; }
            }
            // An unknown field name fails at once, naming the field.
            throw new System.ArgumentException(field);
        }
    }
}
