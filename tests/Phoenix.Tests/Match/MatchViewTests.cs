/*
 * Tests the playmat's presentation. The constructor writes a prefab file under
 * Resources/PersistedEffects whose text is a type name, registers a RendererManager with this
 * file's configuration factory, builds two players' fields and units plus a stack, introduces
 * those zones, and initializes AnimationMatchData. The effect tests attach card areas and an
 * asserter whose registry element names the effect, change statuses or the active player, then
 * count the effect objects under PersistedEffects after two frames. The stack test reads the
 * renderer's configurations, and the queue test logs when each Step starts and ends. Dispose
 * deletes the prefab file.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using phoenix.attributes;
using phoenix.data;
using phoenix.data.Cards;
using phoenix.enums;
using phoenix.match;
using phoenix.match.area;
using phoenix.match.persistedEffects;
using phoenix.match.persistedEffects.conditions;
using phoenix.renderer.configData;
using Phoenix.Tests.UI;
using solnerex.core.account;
using solnerex.core.archetypes;
using solnerex.core.attributes;
using solnerex.core.commands;
using solnerex.core.match;
using solnerex.core.rendererManagement;
using solnerex.core.rendererManagement.configData;
using UnityEngine;
using Xunit;

namespace Phoenix.Tests.Match
{
    /// The playmat's presentation: persisted status effects kept on the cards whose state calls for them, and the match's
    /// command queue running its commands one after the other.
    public class MatchViewTests : UiTest
    {
        static readonly AccountID ada = new AccountID("1001");
        static readonly AccountID bob = new AccountID("2002");
        /// <summary>
        /// A fresh name for each test, so `shownEffects` counts only this test's effect objects and
        /// each test writes its own prefab file.
        /// </summary>
        readonly string effectName = "test-" + Guid.NewGuid().ToString("N");
        readonly string prefabFile;
        readonly PhoenixEntities entities;
        readonly PersistedEffects effects;

        /// The match's configurations, as the playmat's factory leases them.
        class MatchConfigurations : MonoBehaviour, IConfigurationFactory
        {
            /// <summary>
            /// Each call builds a new configuration, wraps it in a DataComposition and attaches its
            /// components before returning it.
            /// </summary>
            public VisibilityConfiguration GetConfiguration()
            {
                var config = new PhoenixMatchConfiguration();
                new solnerex.core.data.composition.DataComposition(config);
                config.AttachComponents();
                return config;
            }

            public void PrimeConfigurations() { }
        }

        public MatchViewTests()
        {
            AttributeDefinitions.Initialize(PhoenixAttributes.Definitions);
            var folder = Path.Combine(Application.dataPath, "Resources", "PersistedEffects");
            Directory.CreateDirectory(folder);
            prefabFile = Path.Combine(folder, effectName + ".prefab");
            File.WriteAllText(prefabFile, "phoenix.match.persistedEffects.effects.SimplePersistedEffect");

            Create<RendererManager>().gameObject.AddComponent<MatchConfigurations>();
            // playmat 1 > ada 2 > field 3 > unit 4; playmat 1 > bob 5 > field 6 > unit 7
            entities = PhoenixEntities.Create(ada, bob, new[]
            {
                serialized(1, null, null), serialized(2, 1, ada), serialized(3, 2, ada), serialized(4, 3, ada),
                serialized(5, 1, bob), serialized(6, 5, bob), serialized(7, 6, bob),
                serialized(8, 1, null), serialized(9, 8, ada), serialized(10, 8, bob),   // the stack, ada's card, bob's on top
            });
            // Both fields and the stack are introduced by name; the cards used below sit in these
            // zones.
            entities.Introduce(new EntityID(3), "Field", null);
            entities.Introduce(new EntityID(6), "Field", null);
            entities.Introduce(new EntityID(8), "Stack", null);
            Create<AnimationMatchData>().Initialize(new GameID("g1"), entities);
            effects = Create<PersistedEffects>();
        }

        public override void Dispose()
        {
            // The prefab file is removed before the base class tears down the engine.
            File.Delete(prefabFile);
            base.Dispose();
        }

        static SerializedEntity serialized(int id, int? parent, AccountID owner)
        {
            // A null parent leaves ParentID null, which makes entity 1 the root.
            return new SerializedEntity { EntityID = new EntityID(id), ParentID = parent.HasValue ? new EntityID(parent.Value) : null, OwningPlayerID = owner };
        }

        /// A card on the playmat, introduced, with its statuses.
        EntityComponent card(int id)
        {
            // Gives the entity an archetype with a new ID and the card status data over its
            // attributes, then sets a SingleCardArea's private "Card" field to it, so the card is
            // on the playmat.
            var entity = entities.All[new EntityID(id)];
            entity.Add(new ArchetypeComponent(new ArchetypeID(Guid.NewGuid()), new MutableAttributes()));
            entity.Add(new CardStatusData(entity.Attributes));
            Set(Create<SingleCardArea>("area " + id), "Card", (solnerex.core.data.composition.DataComposition)entity);
            return entity;
        }

        static void statuses(EntityComponent entity, params Statuses[] value)
        {
            // Replaces the whole status list, so setting Aegis removes Stunned.
            entity.ModifyAttribute(new ReadOnlyAttribute<Statuses[]>(PhoenixAttributes.StatusList.Key, value, value, null));
        }

        /// The scene's asserter: one registry element whose conditions are the given components.
        void asserter(params Action<GameObject>[] conditions)
        {
            // The root stays inactive until the element has its conditions and effect name, and
            // then the asserter is added, so the asserter starts with a complete registry.
            var root = new GameObject("asserter");
            root.SetActive(false);
            var element = new GameObject("element");
            element.transform.SetParent(root.transform);
            foreach (var condition in conditions) condition(element);
            Set(element.AddComponent<EffectRegistryElement>(), "effectName", effectName);
            root.AddComponent<EffectConditionAsserter>();
            root.SetActive(true);
        }

        int shownEffects()
        {
            int count = 0;
            // Counts the children of PersistedEffects whose names begin with this test's effect
            // name.
            foreach (Transform child in effects.transform) if (child.name.StartsWith(effectName)) count++;
            return count;
        }

        static void frames()
        {
            EngineLoop.Frame();
            EngineLoop.Frame();
        }

        [Fact]
        public void AStatusEffectIsKeptOnACardWhileItHasTheStatusAndRemovedAfter()
        {
            var unit = card(4);
            // The condition is Stunned. There are no effects before the status, exactly one once
            // it is set, still one two frames later, and none once the list is replaced by Aegis.
            asserter(go => Set(go.AddComponent<StatusEffectCondition>(), "status", Statuses.Stunned));
            frames();
            Assert.Equal(0, shownEffects());

            statuses(unit, Statuses.Stunned);
            frames();
            Assert.Equal(1, shownEffects());
            frames();
            Assert.Equal(1, shownEffects());

            statuses(unit, Statuses.Aegis);
            frames();
            Assert.Equal(0, shownEffects());
        }

        [Fact]
        public void OwnershipAndTurnConditionsFollowThePlayerAboveTheCard()
        {
            // Unit 4 is ada's and unit 7 is bob's, so the two conditions can pick one of them.
            card(4);
            card(7);
            asserter(go => go.AddComponent<OwnershipEffectCondition>(), go => go.AddComponent<OwnersTurnCondition>());
            var match = AnimationMatchData.Find();
            // The match's player accounts are auto-properties, so their backing fields are set by
            // reflection.
            Set(Create<CurrentMatch>(), "<Player1AccountID>k__BackingField", ada);
            Set(CurrentMatch.Find(), "<Player2AccountID>k__BackingField", bob);
            frames();
            Assert.Equal(0, shownEffects());   // nobody's turn yet

            match.ActivePlayer = bob;
            frames();
            Assert.Equal(0, shownEffects());   // player 1's card, but player 2's turn

            match.ActivePlayer = ada;
            frames();
            Assert.Equal(1, shownEffects());   // only player 1's unit, on player 1's turn
        }

        [Fact]
        public void TheStackShowsItsTopCardOnlyWhileItIsTheOpponents()
        {
            // The stack, entity 8, holds ada's card 9 and then bob's card 10. With bob's card on
            // top, only 10 is shown; once ada's 9 is added back on top, neither is shown.
            Create<phoenix.match.animation.DeathPredictor>();
            var stack = new GameObject("stack");
            stack.SetActive(false);
            stack.AddComponent<SubscriptionProvider>().Data = entities.All[new EntityID(8)].Composition;
            stack.AddComponent<phoenix.match.layout.TopCardArea>();
            stack.AddComponent<ChildListRenderer>();
            stack.AddComponent<StackVisibility>();
            stack.SetActive(true);
            Func<int, bool> shown = id => shownByRenderers(entities.All[new EntityID(id)]);
            frames();
            Assert.True(shown(10));
            Assert.False(shown(9));

            entities.All[new EntityID(8)].AddChild(entities.All[new EntityID(9)]);   // ada answers on top
            frames();
            Assert.False(shown(9));
            Assert.False(shown(10));
        }

        static bool shownByRenderers(EntityComponent entity)
        {
            VisibilityConfiguration config;
            // A card counts as shown only if the renderer manager has a configuration for its
            // composition and that configuration's Show is set.
            return UnityEngine.Object.FindObjectOfType<RendererManager>().GetCards(int.MaxValue).TryGetValue(entity.Composition, out config) && config.Show;
        }

        /// <summary>
        /// A command that logs its start, yields a frame at a time until Go is set, then logs its
        /// end.
        /// </summary>
        class Step : Command
        {
            readonly List<string> log;
            readonly string name;
            public bool Go;

            public Step(List<string> log, string name) { this.log = log; this.name = name; }

            protected override IEnumerator execute()
            {
                log.Add(name + " starts");
                while (!Go) yield return null;
                log.Add(name + " ends");
            }
        }

        [Fact]
        public void TheMatchCommandQueueRunsItsCommandsOneAfterTheOther()
        {
            Create<CommandExecutor>();
            var queue = Create<MatchCommandQueue>();
            var log = new List<string>();
            var first = new Step(log, "first");
            var second = new Step(log, "second");
            queue.Enqueue(first);
            queue.Enqueue(second);
            // After two frames only the first command has started, while the second waits in the
            // queue.
            frames();
            Assert.Equal(new[] { "first starts" }, log);
            Assert.True(queue.Active);
            Assert.True(queue.Contains(second));

            // Releasing the first lets it end, and the second starts.
            first.Go = true;
            frames();
            Assert.Equal(new[] { "first starts", "first ends", "second starts" }, log);

            second.Go = true;
            frames();
            Assert.True(second.Completed);
            Assert.False(queue.Active);
        }
    }
}
