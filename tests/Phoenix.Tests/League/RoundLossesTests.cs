/*
 * Checks that RoundLosses draws a draft run's lives as pips and that a filled pip opens its lost
 * round. The draft state arrives through the session as a DraftStateUpdated message. Two pip
 * instantiators and a hidden detail provider are wired into RoundLosses by reflection. The round
 * list then goes to the provider above the pip row. With the state's one loss and two lives
 * remaining, three pips are expected: one full, then two empty.
 */
using System.Linq;
using phoenix;
using phoenix.data;
using phoenix.data.events;
using phoenix.enums;
using solnerex.core.archetypes;
using solnerex.core.data.composition;
using solnerex.core.deck;
using solnerex.core.util.instantiation;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Phoenix.Tests.League
{
    /// A run's loss pips (RoundLosses): one a life the mode's state counts, the lost ones filled, and a filled pip shows its lost round.
    public class RoundLossesTests : Phoenix.Tests.Login.SessionTest
    {
        /// <summary>
        /// Clones of the returned instantiator's prefab are children of parent and named
        /// "name(Clone)". Only full pips get a Button, so only a lost life can be clicked.
        /// </summary>
        static ChildPrefabInstantiator pips(Transform parent, string name, bool button)
        {
            var pip = new GameObject(name);
            if (button) pip.AddComponent<Button>();
            var instantiator = new GameObject(name + "s").AddComponent<ChildPrefabInstantiator>();
            Set(instantiator, "prefab", pip);
            Set(instantiator, "parent", parent);
            return instantiator;
        }

        [Fact]
        public void TheLivesOfTheDraftShowAsPipsAndALostOneOpensItsRound()
        {
            // These providers are created, and a frame is run, before the draft state is received,
            // so they exist when it arrives.
            Create<Archetypes>();
            Create<Decks>().SetSource(new WargDecksSource(Provider, new PhoenixDecks(), null));
            Create<GameModeProvider>();
            EngineLoop.Frame();
            Session.Receive("{\"type\":\"DraftStateUpdated\",\"instanceID\":\"draft-2\",\"state\":{\"type\":\"PhoenixUserDraftState\",\"mode\":\"PhoenixPvPDraft\"," +
                "\"subState\":{\"type\":\"Playing\",\"record\":{\"wins\":1,\"losses\":1}},\"modeInfo\":{\"livesRemaining\":2,\"losses\":1}}}");
            EngineLoop.Frame();

            // Kept in its own variable so the detail's Data can be compared by identity once the
            // pip is clicked.
            var lost = new DataComposition(new RoundData(2, OpponentStatus.Lost, true, false, false, false, new ChestRewardStates[0]));
            var list = new RoundListData();
            list.Rounds.Set(new[]
            {
                new DataComposition(new RoundData(1, OpponentStatus.Complete, false, false, false, true, new[] { ChestRewardStates.Bronze })),
                lost,
                new DataComposition(new RoundData(3, OpponentStatus.Available, false, false, false, false, new[] { ChestRewardStates.Silver })),
            });
            var data = new DataComposition(list);
            // The game mode travels in the same composition as the round list.
            data.Add(new GameModeData(GameModes.Draft));

            var provider = Create<SubscriptionProvider>();
            var row = new GameObject("pips").transform;
            // The row sits under the provider so that RoundLosses, on the row, is under the data
            // it draws.
            row.SetParent(provider.transform);
            var losses = row.gameObject.AddComponent<RoundLosses>();
            var detail = new GameObject("loss detail").AddComponent<SubscriptionProvider>();
            // The detail starts inactive so that the later check proves the click activated it.
            detail.gameObject.SetActive(false);
            Set(losses, "emptyPipInstantiator", pips(row, "empty", false));
            Set(losses, "fullPipInstantiator", pips(row, "full", true));
            Set(losses, "lossRenderer", detail);
            provider.Data = data;
            Frames(3);

            // Children are read in sibling order, which is the order the pips were made in.
            var shown = Enumerable.Range(0, row.childCount).Select(i => row.GetChild(i).gameObject).ToList();
            Assert.Equal(new[] { "full(Clone)", "empty(Clone)", "empty(Clone)" }, shown.Select(p => p.name));

            // Clicking the only full pip should open the detail on the lost round's own
            // composition.
            shown[0].GetComponent<Button>().onClick.Invoke();
            Assert.True(detail.gameObject.activeSelf);
            Assert.Same(lost, detail.Data);
        }
    }
}
