/*
 * Builds an entity tree and uses a lower-layer requester, PlaceEach, to show chosen entities each
 * at its own x position. AttachmentsLayout's effect can then be read back from the renderer
 * manager's final card states. The first test initializes the match and finds the direct
 * attachment hidden and moved to its host, while deeper and unrelated cards keep their places. The
 * second leaves the match uninitialized and finds the attachment still shown. Two frames run
 * before the cards are read.
 */
using System.Collections.Generic;
using solnerex.core.archetypes;
using solnerex.core.attributes;
using solnerex.core.data.composition;
using solnerex.core.match;
using solnerex.core.rendererManagement;
using solnerex.core.rendererManagement.configData;
using UnityEngine;
using Xunit;

namespace Phoenix.Tests.Common
{
    /// AttachmentsLayout: a card attached under a card or player in play is hidden at its host's place.
    public class AttachmentsTests : TestEngine
    {
        /// A lower layer of the scene that shows each entity's card at a place of its own.
        class PlaceEach : RenderRequester
        {
            /// <summary>
            /// Shown in list order: the entity at index i is placed at x = i, so entity 8, seventh
            /// in the list, lands at x = 6.
            /// </summary>
            public List<EntityComponent> Entities = new List<EntityComponent>();

            public override int Layer { get { return 0; } }

            protected override void updateCards(IDictionary<DataComposition, VisibilityConfiguration> cards)
            {
                for (int i = 0; i < Entities.Count; i++)
                {
                    // Every listed entity is shown at its index along x, with unit scale and no
                    // rotation.
                    setVisibility(cards, Entities[i], new GlobalTransform(new Vector3(i, 0, 0), Vector3.one, Quaternion.identity), true);
                }
            }
        }

        readonly RendererManager manager;
        readonly AnimationMatchData match;
        /// <summary>
        /// A single instance that supplies both the tree built by Reinitialize and the entities
        /// handed to the match.
        /// </summary>
        readonly PhoenixEntities entities = new PhoenixEntities();

        public AttachmentsTests()
        {
            manager = Create<RendererManager>();
            match = Create<AnimationMatchData>();
            Create<AttachmentsLayout>();
        }

        /// <summary>
        /// Gives the entity an archetype whose ID ends with the entity's digit; only one-digit IDs
        /// produce a well-formed GUID.
        /// </summary>
        EntityComponent entity(int id)
        {
            var entity = entities.All[new EntityID(id)];
            entity.Add(new ArchetypeComponent(new ArchetypeID("7a0c6f3e-2a41-4c5e-9d0e-1f6a8c3b7d0" + id), new MutableAttributes()));
            return entity;
        }

        /// <summary>
        /// A null parent marks the root of the tree.
        /// </summary>
        static SerializedEntity serialized(int id, int? parent)
        {
            return new SerializedEntity { EntityID = new EntityID(id), ParentID = parent.HasValue ? new EntityID(parent.Value) : null };
        }

        [Fact]
        public void CardsAttachedToACardInPlayAreHiddenAtItsPlaceAndOthersStayWhereTheyAre()
        {
            // playmat 1 > player 2 > field 3 > unit 4 > aura 5 > aura's token 6; player 2 > hand 7 > card 8
            entities.Reinitialize(new[] { serialized(1, null), serialized(2, 1), serialized(3, 2), serialized(4, 3), serialized(5, 4), serialized(6, 5), serialized(7, 2), serialized(8, 7) });
            var placed = Create<PlaceEach>();
            placed.Entities.AddRange(new[] { entity(2), entity(3), entity(4), entity(5), entity(6), entity(7), entity(8) });
            // The match receives the same entities; the second test skips this step and sees no
            // attachment layout.
            match.Initialize(new GameID("g1"), entities);
            EngineLoop.Frame();
            EngineLoop.Frame();

            var shown = manager.GetCards(int.MaxValue);
            var unit = shown[entities.All[new EntityID(4)]];
            var aura = shown[entities.All[new EntityID(5)]];
            Assert.True(unit.Show);
            // The aura, attached directly to the unit, is hidden and takes the unit's position of
            // x = 2.
            Assert.False(aura.Show);
            Assert.Equal(unit.Transform.position, aura.Transform.position);
            // only the host's direct attachments follow it; the card in hand and the zones keep their places
            Assert.True(shown[entities.All[new EntityID(6)]].Show);
            // Card 8 stays at its own index position, x = 6.
            Assert.Equal(new Vector3(6, 0, 0), shown[entities.All[new EntityID(8)]].Transform.position);
            Assert.True(shown[entities.All[new EntityID(8)]].Show);
        }

        [Fact]
        public void NothingIsLaidOutBeforeTheGameIsInitialized()
        {
            entities.Reinitialize(new[] { serialized(1, null), serialized(2, 1), serialized(3, 2), serialized(4, 3), serialized(5, 4) });
            var placed = Create<PlaceEach>();
            placed.Entities.AddRange(new[] { entity(4), entity(5) });
            EngineLoop.Frame();
            EngineLoop.Frame();

            // Without match initialization, the aura placed at index 1 stays shown.
            Assert.True(manager.GetCards(int.MaxValue)[entities.All[new EntityID(5)]].Show);
        }
    }
}
