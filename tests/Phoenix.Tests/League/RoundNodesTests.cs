/*
 * Checks which node prefab RoundNodes places for each round of a four-round draft run, and where
 * it places it. Round 2 is lost, so three nodes are expected. Round 1 should get the silver node,
 * round 3 the gold node, and boss round 4 the boss prefab. Each node is built with a
 * SetActiveFromWin marker, so its "won" child shows whether the node's round counts as won. The
 * Draft mode comes from a named context object rather than from the map's data.
 */
using System.Collections.Generic;
using System.Linq;
using phoenix.command;
using phoenix.data.context;
using phoenix.data.events;
using phoenix.data.events.renderer;
using phoenix.enums;
using solnerex.core.data.composition;
using UnityEngine;
using Xunit;

namespace Phoenix.Tests.League
{
    /// An event run's round map (RoundNodes): a node for each round not lost, its prefab chosen by the chest the next
    /// round upgrades to (boss rounds by their own), each node showing its round's state.
    public class RoundNodesTests : Phoenix.Tests.UI.UiTest
    {
        /// <summary>
        /// Contexts are removed here and again in Dispose, so an EventsContext from another test is
        /// never seen and this test's one never outlives it.
        /// </summary>
        public RoundNodesTests()
        {
            ContextObjectUtil.RemoveAllContexts();
        }

        public override void Dispose()
        {
            ContextObjectUtil.RemoveAllContexts();
            base.Dispose();
        }

        /// <summary>
        /// Each prefab is a SubscriptionProvider with a "won" child. A sibling "marker" runs
        /// SetActiveFromWin, which switches that child on or off from the node's round.
        /// </summary>
        static SubscriptionProvider nodePrefab(string name)
        {
            var node = new GameObject(name).AddComponent<SubscriptionProvider>();
            var won = new GameObject("won");
            won.transform.SetParent(node.transform);
            var marker = new GameObject("marker");
            marker.transform.SetParent(node.transform);
            Set(marker.AddComponent<SetActiveFromWin>(), "objectsToSetActiveStatus", new[] { won });
            return node;
        }

        /// <summary>
        /// The two false flags are passed through unchanged for every round built here.
        /// </summary>
        static DataComposition round(int number, OpponentStatus state, bool loss, bool boss, params ChestRewardStates[] rewards)
        {
            return new DataComposition(new RoundData(number, state, loss, boss, false, false, rewards));
        }

        [Fact]
        public void EachRoundNotLostGetsTheNodeOfItsNextChestAndShowsWhetherItWasWon()
        {
            ContextObjectUtil.CreateContextObject("EventsContext").Add(new GameMode { Mode = GameModes.Draft });
            var list = new RoundListData();
            list.Rounds.Set(new[]
            {
                round(1, OpponentStatus.Complete, false, false, ChestRewardStates.Bronze),
                round(2, OpponentStatus.Lost, true, false, ChestRewardStates.Bronze),
                round(3, OpponentStatus.Available, false, false, ChestRewardStates.Bronze, ChestRewardStates.Silver),
                round(4, OpponentStatus.Locked, false, true, ChestRewardStates.Gold),
            });
            list.FinalRoundRewards.Set(new[] { ChestRewardStates.Diamond });

            var map = Create<SubscriptionProvider>();
            // Four slots for four rounds; since round 2 gets no node, only the first three are
            // filled.
            var slots = Enumerable.Range(0, 4).Select(i => new GameObject("slot" + i).transform).ToList();
            var nodes = map.gameObject.AddComponent<RoundNodes>();
            Set(nodes, "slots", slots);
            // The prefabs are listed in the order plain, bronze, silver, gold.
            Set(nodes, "nodePrefabs", new List<SubscriptionProvider> { nodePrefab("plain"), nodePrefab("bronze"), nodePrefab("silver"), nodePrefab("gold") });
            Set(nodes, "bossPrefab", nodePrefab("boss"));
            // Empty, so there is nothing to switch off during a celebration.
            Set(nodes, "deactivatedDuringCelebration", new List<GameObject>());
            map.Data = new DataComposition(list);
            Frames(3);

            Assert.Equal(new[] { "silver(Clone)", "gold(Clone)", "boss(Clone)" }, nodes.Renderers.Select(n => n.name));
            // Nodes fill slots in order, so round 3's node lands in the second slot, not the
            // third.
            Assert.Same(slots[1], nodes.Renderers[1].transform.parent);
            // The current node is round 3's, the only Available round.
            Assert.Same(nodes.Renderers[1], nodes.GetCurrentEventNodeGameObject());
            Assert.Equal(3, nodes.GetCurrentEventNodeRoundData().RoundNumber);
            // Round 1 is Complete, so its marker shows "won"; round 3 is only Available, so its
            // marker hides it.
            Assert.True(nodes.Renderers[0].transform.Find("won").gameObject.activeSelf);
            Assert.False(nodes.Renderers[1].transform.Find("won").gameObject.activeSelf);
        }
    }
}
