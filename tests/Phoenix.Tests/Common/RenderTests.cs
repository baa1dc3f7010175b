/*
 * Builds item lists with straight arc layouts and checks the configurations the RendererManager
 * holds for their data, read per layer with GetCards after two frames: visibility, position,
 * rotation, display mode, parent, zoom and gray settings. Each test first adds a configuration
 * factory to the manager's object, ArchetypeConfiguration or the MatchConfigurations stub below,
 * for the animators to fill. A higher layer can set its own configuration for data shown lower
 * down, as the gray, reveal-window and tile tests show. The last test writes prefab files under
 * Resources and checks which name DetailedCardSelector returns for each card type. The helpers at
 * the end build card attributes, archetypes and a stub of card counts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using phoenix;
using phoenix.attributes;
using phoenix.cards;
using phoenix.cards.renderComponents;
using phoenix.dailyQuests.weeklyQuests;
using phoenix.data.DeckEditor.render;
using phoenix.data;
using phoenix.data.Cards;
using phoenix.deckEditor;
using phoenix.enums;
using phoenix.layout;
using phoenix.renderer;
using phoenix.renderer.configData;
using solnerex.core.archetypes;
using solnerex.core.attributes;
using solnerex.core.data.composition;
using solnerex.core.deck;
using solnerex.core.layout.bounds;
using solnerex.core.layout.itemlist;
using solnerex.core.rendererManagement;
using solnerex.core.rendererManagement.configData;
using UnityEngine;
using Xunit;

namespace Phoenix.Tests.Common
{
    /// Cards laid out for rendering: the list animators place an ItemList's cards along its layout through the scene's
    /// RendererManager, layer over layer; DetailedCardSelector picks the detailed-card prefab of a card's type.
    public class RenderTests : TestEngine
    {
        readonly RendererManager manager;

        public RenderTests()
        {
            // The attribute definitions are set before any attributes are built with
            // PhoenixAttributes keys.
            AttributeDefinitions.Initialize(PhoenixAttributes.Definitions);
            manager = Create<RendererManager>();
        }

        /// <summary>
        /// With Arc at 0 the items lie in a line: item i sits at the list's position plus Gap times
        /// i along x and Depth times i along z. With the first test's values (10,0,0), 2 and 0.5,
        /// item 2 lands at (14, 0, 1).
        /// </summary>
        static ContextAndDepthArcLayoutArea listAt(Vector3 position, float gap, float depth)
        {
            var go = new GameObject("list");
            go.transform.position = position;
            go.AddComponent<ItemList>();
            var layout = go.AddComponent<ContextAndDepthArcLayoutArea>();
            layout.Gap = gap;
            layout.Arc = 0f;
            layout.Depth = depth;
            return layout;
        }

        /// <summary>
        /// Every check here reads the manager after these two frames, including after changes made
        /// between checks.
        /// </summary>
        static void frames()
        {
            EngineLoop.Frame();
            EngineLoop.Frame();
        }

        [Fact]
        public void TheDeckEditorListShowsItsCardsAlongItsLayoutWithItsModeAndZoom()
        {
            // The manager needs a configuration factory before the animator can produce
            // configurations for its cards.
            manager.gameObject.AddComponent<ArchetypeConfiguration>();
            var layout = listAt(new Vector3(10, 0, 0), 2f, 0.5f);
            var animator = layout.gameObject.AddComponent<DeckEditorListAnimator>();
            animator.Mode = DisplayMode.Simple;
            animator.MOZType = MOZType.HangersOnly;
            animator.MOZDelay = 0.5f;
            // Empty compositions are enough; the manager's configurations are keyed by these data
            // objects.
            var cards = new[] { new DataComposition(), new DataComposition(), new DataComposition() };
            layout.GetComponent<ItemList>().SetData(cards);
            frames();

            var shown = manager.GetCards(0);
            Assert.Equal(3, shown.Count);
            for (int i = 0; i < 3; i++)
            {
                // The cast depends on ArchetypeConfiguration having been added above.
                var config = (PhoenixConfiguration)shown[cards[i]];
                Assert.True(config.Show);
                Assert.Equal(new Vector3(10 + 2 * i, 0, 0.5f * i), config.Transform.position);
                // Each card is expected to be turned -90 degrees about x.
                Assert.Equal(Quaternion.Euler(-90, 0, 0), config.Transform.rotation);
                Assert.Equal(DisplayMode.Simple, config.Mode);
                Assert.Same(layout.transform, config.Parent);
                Assert.Equal(MOZType.HangersOnly, config.MOZConfig.Type);
                // Position PreferCenter and NoAnimate are set by the animator, not by the test.
                Assert.Equal(MOZPosition.PreferCenter, config.MOZConfig.Position);
                Assert.Equal(0.5f, config.MOZConfig.Delay);
                Assert.True(config.MOZConfig.NoAnimate);
                Assert.Equal(0f, config.GrayConfig.Gray);
            }

            // a card taken out of the list is no longer shown; a list that is off shows nothing
            layout.GetComponent<ItemList>().SetData(cards.Take(2).ToList());
            frames();
            Assert.False(manager.GetCards(0).ContainsKey(cards[2]));
            // Turning the list's object off is expected to empty layer 0.
            layout.gameObject.SetActive(false);
            frames();
            Assert.Empty(manager.GetCards(0));
        }

        [Fact]
        public void UnownedCardsAreGrayedAndAHigherLayerOverridesTheGray()
        {
            manager.gameObject.AddComponent<ArchetypeConfiguration>();
            var owned = card();
            var unowned = card();
            // Only the owned card has a count, 2; the unowned one is absent from the counts.
            var counts = new Counts(new Dictionary<ArchetypeID, int> { { owned.ArchetypeID, 2 } });
            var cards = new[] { new DataComposition(new ArchetypeStack(owned, counts)), new DataComposition(new ArchetypeStack(unowned, counts)) };

            var layout = listAt(Vector3.zero, 1f, 0f);
            var animator = layout.gameObject.AddComponent<DeckEditorListAnimator>();
            // grayUnowned is a private field, set through reflection; the field name must match
            // the animator's or this throws.
            typeof(DeckEditorListAnimator).GetField("grayUnowned", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(animator, true);
            layout.GetComponent<ItemList>().SetData(cards);
            // The grayscale animator, with 0.25, is expected to set gray on a layer above the
            // list.
            var dimmer = Create<AnimateGrayscale>();
            dimmer.Gray = 0.25f;
            frames();

            var listed = manager.GetCards(0);
            // Owned cards get gray 0 and unowned cards 1 on the list's layer.
            Assert.Equal(0f, listed[cards[0]].GetOne<GrayConfig>().Gray);
            Assert.Equal(1f, listed[cards[1]].GetOne<GrayConfig>().Gray);
            // Reading at int.MaxValue gives the topmost configuration, where the 0.25 gray covers
            // owned and unowned alike.
            var final = manager.GetCards(int.MaxValue);
            Assert.All(cards, c => Assert.Equal(0.25f, final[c].GetOne<GrayConfig>().Gray));
        }

        [Fact]
        public void TheDeckListShowsOnlyTheDecksInItsVisibleAreaUpToItsLimit()
        {
            manager.gameObject.AddComponent<ArchetypeConfiguration>();
            var layout = listAt(Vector3.zero, 2f, 0f);
            // Unit item bounds; the visible area, centred at x 1 with width 3, spans x -0.5 to
            // 2.5. With a gap of 2, decks sit at x 0, 2 and 4: the first two (spanning -0.5 to 0.5
            // and 1.5 to 2.5) are shown, the one at 4 (3.5 to 4.5) is placed but hidden.
            layout.gameObject.AddComponent<LayoutBounds>().ItemBounds = new Bounds(Vector3.zero, Vector3.one);
            layout.gameObject.AddComponent<VisibleArea>().Area = new Bounds(new Vector3(1, 0, 0), new Vector3(3, 1, 1));
            var animator = layout.gameObject.AddComponent<DeckListAnimator>();
            // A limit of 3 leaves the fourth deck without any configuration.
            animator.DeckListDisplayLimit = 3;
            // Each DeckComponent is added to its own composition and the component itself is
            // listed; the configurations are then keyed by its Composition.
            var decks = Enumerable.Range(0, 4).Select(i => new DataComposition(new DeckComponent(new DeckID(Guid.NewGuid()), "deck " + i, new Dictionary<string, Pile>(), false, new MutableAttributes())).GetOne<DeckComponent>()).ToList();
            layout.GetComponent<ItemList>().SetData(decks);
            frames();

            var shown = manager.GetCards(0);
            Assert.True(shown[decks[0].Composition].Show);
            Assert.True(shown[decks[1].Composition].Show);
            Assert.False(shown[decks[2].Composition].Show);
            Assert.Equal(new Vector3(4, 0, 0), shown[decks[2].Composition].Transform.position);
            Assert.False(shown.ContainsKey(decks[3].Composition));
        }

        [Fact]
        public void TheRevealWindowShowsItsCardsDetailedAndHintableAboveTheLayersBelow()
        {
            // MatchConfigurations supplies PhoenixMatchConfiguration, whose Hintable flag the test
            // reads.
            manager.gameObject.AddComponent<MatchConfigurations>();
            var hand = listAt(Vector3.zero, 1f, 0f);
            hand.gameObject.AddComponent<DeckEditorListAnimator>().Mode = DisplayMode.Simple;
            var window = listAt(new Vector3(0, 5, 0), 3f, 0f);
            var reveal = window.gameObject.AddComponent<SimpleRevealWindowListAnimator>();
            reveal.MOZBehavior = MOZType.NoHangers;
            var revealed = new DataComposition();
            hand.GetComponent<ItemList>().SetData(new[] { new DataComposition(), revealed });
            // The same data object is in both lists, so the window's configuration and the hand's
            // are compared for one key.
            window.GetComponent<ItemList>().SetData(new[] { revealed });
            frames();

            // The hand's layer keeps its own simple, unhintable view of the revealed card.
            var below = (PhoenixMatchConfiguration)manager.GetCards(0)[revealed];
            Assert.Equal(DisplayMode.Simple, below.Mode);
            Assert.False(below.Hintable);
            // The window's configuration for the same data is expected at layer 144, detailed and
            // hintable, at the window's position.
            var config = (PhoenixMatchConfiguration)manager.GetCards(144)[revealed];
            Assert.Equal(new Vector3(0, 5, 0), config.Transform.position);
            Assert.Equal(DisplayMode.Detailed, config.Mode);
            Assert.True(config.Hintable);
            Assert.Same(window.transform, config.Parent);
            Assert.Equal(MOZType.NoHangers, config.MOZConfig.Type);
            Assert.Equal(MOZPosition.PreferCenter, config.MOZConfig.Position);
        }

        [Fact]
        public void ATileReportsWhereItsCardIsWithoutShowingItAndAnArchetypeRequesterAboveShowsIt()
        {
            manager.gameObject.AddComponent<ArchetypeConfiguration>();
            var archetype = card();
            var tile = Create<SubscriptionProvider>("tile");
            tile.Data = archetype.Composition;
            tile.transform.position = new Vector3(3, 1, 0);
            var reporter = tile.gameObject.AddComponent<TilePositionReporter>();
            reporter.layer = (UILayer)16;
            reporter.Mode = DisplayMode.Simple;
            var zoom = Create<ArchetypeRequester>("zoom");
            zoom.transform.position = new Vector3(0, 0, -5);
            zoom.layer = (UILayer)32;
            zoom.Mode = DisplayMode.Detailed;
            frames();

            // The reporter records the tile's position, mode and parent for its card but keeps it
            // hidden; HangersOnly comes from the reporter, not from the test.
            var reported = (PhoenixConfiguration)manager.GetCards(16)[archetype.Composition];
            Assert.False(reported.Show);
            Assert.Equal(new Vector3(3, 1, 0), reported.Transform.position);
            Assert.Equal(DisplayMode.Simple, reported.Mode);
            Assert.Same(tile.transform, reported.Parent);
            Assert.Equal(MOZType.HangersOnly, reported.MOZConfig.Type);

            // no archetype to show: the requester leaves the tile's report as it is
            Assert.False(manager.GetCards(32)[archetype.Composition].Show);
            // Once given the archetype, the requester shows the card at its own position,
            // detailed, with itself as parent.
            zoom.Archetype = archetype;
            frames();
            var shown = (PhoenixConfiguration)manager.GetCards(32)[archetype.Composition];
            Assert.True(shown.Show);
            Assert.Equal(new Vector3(0, 0, -5), shown.Transform.position);
            Assert.Equal(DisplayMode.Detailed, shown.Mode);
            Assert.Same(zoom.transform, shown.Parent);
        }

        [Fact]
        public void TheDetailedCardSelectorPicksThePrefabOfTheCardsType()
        {
            // A uniquely named folder under Resources keeps these prefabs apart from others; the
            // finally block deletes it even when an assertion fails.
            var root = "test-" + Guid.NewGuid().ToString("N");
            var folder = Path.Combine(Application.dataPath, "Resources", root);
            Directory.CreateDirectory(folder);
            try
            {
                foreach (var name in Enum.GetNames(typeof(DetailedCardPrefabs)))
                {
                    // One empty file per DetailedCardPrefabs name, named "Detailed" plus that
                    // name, so each pick can be checked by the returned object's name.
                    File.WriteAllText(Path.Combine(folder, "Detailed" + name + ".prefab"), "");
                }
                // {0} in the path receives the prefab name chosen for the card type.
                var selector = new DetailedCardSelector(root + "/Detailed{0}");
                var detailed = new PhoenixConfiguration { Mode = DisplayMode.Detailed };
                Func<CardTypeData, VisibilityConfiguration, string> pick = (type, config) => selector.Select(type, config).name;

                // Power picks Energy, and the advanced-mana flag picks EnergyAdvanced.
                Assert.Equal("DetailedEnergy", pick(type(CardTypes.Power), detailed));
                Assert.Equal("DetailedEnergyAdvanced", pick(type(CardTypes.Power, advanced: true), detailed));
                Assert.Equal("DetailedSpell", pick(type(CardTypes.Spell), detailed));
                // An Item with Weapon picks Item, one with no subtype ItemCurseBless; Relic with
                // Weapon picks Relic, Avatar picks RelicCurseBless.
                Assert.Equal("DetailedItem", pick(type(CardTypes.Item, Subtypes.Weapon), detailed));
                Assert.Equal("DetailedItemCurseBless", pick(type(CardTypes.Item), detailed));
                Assert.Equal("DetailedRelic", pick(type(CardTypes.Item, Subtypes.Relic, Subtypes.Weapon), detailed));
                Assert.Equal("DetailedRelicCurseBless", pick(type(CardTypes.Item, Subtypes.Avatar), detailed));
                Assert.Equal("DetailedUnit", pick(type(CardTypes.Unit), detailed));
                // A unit picks DetailedUnit even from a plain VisibilityConfiguration that has no
                // detailed mode.
                Assert.Equal("DetailedUnit", pick(type(CardTypes.Unit), new VisibilityConfiguration()));

                // a unit shown otherwise than detailed falls through to the caller's choice, if any
                var tile = new PhoenixConfiguration { Mode = DisplayMode.Simple };
                // A unit in Simple mode gets null until FallThroughCase is set; the case given
                // here answers with the spell prefab.
                Assert.Null(selector.Select(type(CardTypes.Unit), tile));
                selector.FallThroughCase = (config, typeData) => selector.Select(type(CardTypes.Spell), config);
                Assert.Equal("DetailedSpell", pick(type(CardTypes.Unit), tile));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        /// <summary>
        /// Same as the overload below with advanced set to false.
        /// </summary>
        static CardTypeData type(CardTypes cardType, params Subtypes[] subtypes)
        {
            return type(cardType, false, subtypes);
        }

        /// <summary>
        /// CardTypeData is built from exactly three attributes: card type, subtypes and advanced
        /// mana.
        /// </summary>
        static CardTypeData type(CardTypes cardType, bool advanced, params Subtypes[] subtypes)
        {
            var attributes = new MutableAttributes();
            set(attributes, PhoenixAttributes.CardType, (CardTypes?)cardType);
            set(attributes, PhoenixAttributes.SubtypeList, subtypes);
            set(attributes, PhoenixAttributes.AdvancedMana, (bool?)advanced);
            return new CardTypeData(attributes);
        }

        /// <summary>
        /// A unit archetype with a new random id, so each call gives a distinct card.
        /// </summary>
        static PhoenixCardArchetype card()
        {
            var attributes = new MutableAttributes();
            set(attributes, PhoenixAttributes.CardType, (CardTypes?)CardTypes.Unit);
            return (PhoenixCardArchetype)PhoenixArchetypes.CreateArchetype(new ArchetypeID(Guid.NewGuid()), attributes);
        }

        static void set<T>(MutableAttributes attributes, AttributeDefinition<T> definition, T value)
        {
            // Writes one read-only attribute, passing the value twice and default(T) last.
            attributes.Update(new IAttribute[] { new ReadOnlyAttribute<T>(definition.Key, value, value, default(T)) });
        }

        /// The configurations of a match scene: match configurations with their zoom, selection, gray and motion data.
        public class MatchConfigurations : MonoBehaviour, IConfigurationFactory
        {
            public VisibilityConfiguration GetConfiguration()
            {
                // The configuration is placed in a new DataComposition before AttachComponents
                // runs.
                var config = new PhoenixMatchConfiguration();
                new DataComposition(config);
                config.AttachComponents();
                return config;
            }

            /// <summary>
            /// Has nothing to prepare ahead of time.
            /// </summary>
            public void PrimeConfigurations()
            {
            }
        }

        /// A source's counts of cards.
        sealed class Counts : IArchetypeStacks
        {
            /// <summary>
            /// The only data this stub carries; the stacks and archetype maps it returns are empty
            /// and its versions are 0.
            /// </summary>
            readonly Dictionary<ArchetypeID, int> counts;

            public Counts(Dictionary<ArchetypeID, int> counts)
            {
                this.counts = counts;
            }

            public ArchetypeSourceData.Sources Source { get { return default(ArchetypeSourceData.Sources); } }
            ReadOnlyDictionary<ArchetypeID, int> IArchetypeStacks.Counts { get { return new ReadOnlyDictionary<ArchetypeID, int>(counts); } }
            public IEnumerable<ArchetypeStack> Stacks { get { return new ArchetypeStack[0]; } }
            public ReadOnlyDictionary<ArchetypeID, ArchetypeStack> StacksByArchID { get { return new ReadOnlyDictionary<ArchetypeID, ArchetypeStack>(new Dictionary<ArchetypeID, ArchetypeStack>()); } }
            public ReadOnlyDictionary<ArchetypeID, PhoenixCardArchetype> CardsByArchID { get { return new ReadOnlyDictionary<ArchetypeID, PhoenixCardArchetype>(new Dictionary<ArchetypeID, PhoenixCardArchetype>()); } }
            /// <summary>
            /// The sum of all counts; for the gray test, 2.
            /// </summary>
            public int TotalCardCount { get { return counts.Values.Sum(); } }
            public ulong StacksVersion { get { return 0; } }
            public ulong CountsVersion { get { return 0; } }
        }
    }
}
