/*
 * Loads the card archetypes from the server. For each of three named cards, it builds a view whose
 * KeywordItemsRenderer gets two entries, Warcry then Entomb, each with an empty prefab. The entry
 * type is nested in the renderer, so it is created and filled through reflection. A renderer must
 * instantiate at most one prefab, seen as a child named after the prefab plus "(Clone)", or none
 * when the card matches neither entry.
 */
using System;
using System.Linq;
using phoenix.data;
using Phoenix.Tests.Quests;
using solnerex.core.archetypes;
using solnerex.core.commands;
using UnityEngine;
using Xunit;

namespace Phoenix.Tests.Cards
{
    /// The icon in the middle of a card: KeywordItemsRenderer shows the prefab of the card's first keyword or game term
    /// (those of its hanger) that it has one for, in the keywords' order.
    public class KeywordIconTests : ServerTest
    {
        [Fact]
        public void ACardShowsTheIconOfItsFirstKeywordOrGameTerm()
        {
            var session = Login();
            var archetypes = Create<Archetypes>();
            archetypes.SetSource(new WargArchetypesSource(session, UnityEngine.Object.FindObjectOfType<CommandExecutor>(), new PhoenixArchetypes(), null, 2));
            Assert.True(EngineLoop.RunUntil(() => archetypes.Initialized, 5f), "the cards did not come");
            // Single throws if no card, or more than one, has the given name.
            Func<string, Transform> icon = name =>
            {
                var card = archetypes.All.Values.OfType<PhoenixCardArchetype>().Single(c => c.GetAttribute(phoenix.attributes.PhoenixAttributes.Name).Value.ToString() == name);
                var view = new GameObject(name);
                view.SetActive(false);
                view.AddComponent<SubscriptionProvider>().Data = card.Composition;
                var icons = new GameObject("icons");
                icons.transform.SetParent(view.transform);
                var renderer = icons.AddComponent<KeywordItemsRenderer>();
                var entryType = typeof(KeywordItemsRenderer).GetNestedType("KeywordRendererData");
                // An array of the nested type, so it can be assigned to the renderer's
                // rendererData field as is.
                var entries = Array.CreateInstance(entryType, 2);
                foreach (var term in new[] { "Warcry", "Entomb" })
                {
                    var entry = Activator.CreateInstance(entryType);
                    entryType.GetField("KeywordOrGameTerm").SetValue(entry, term);
                    var prefab = new GameObject(term);
                    prefab.AddComponent<Animator>();
                    entryType.GetField("Prefab").SetValue(entry, prefab);
                    // Array order sets the keywords' order: Warcry at index 0, Entomb at 1.
                    entries.SetValue(entry, term == "Warcry" ? 0 : 1);
                }
                Set(renderer, "rendererData", entries);
                view.SetActive(true);
                return icons.transform;
            };
            var scout = icon("Ember Scout");
            var wolf = icon("Ash Wolf");
            var verdict = icon("Sudden Verdict");
            // Two frames let every renderer read its card and instantiate its prefab.
            EngineLoop.Frame();
            EngineLoop.Frame();

            Assert.Equal("Warcry(Clone)", Assert.Single(scout.Cast<Transform>()).name); // Flying comes first, but has no icon
            Assert.Equal("Entomb(Clone)", Assert.Single(wolf.Cast<Transform>()).name); // a game term of its hanger
            // Sudden Verdict matches neither entry, so nothing is instantiated under it.
            Assert.Empty(verdict.Cast<Transform>());
        }
    }
}
