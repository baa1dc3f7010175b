/*
 * Tests how AttributeModified messages from the session reach the entities. The SessionProvider
 * relays each one into `received`, and `receive` sends the JSON, runs one frame, then runs the
 * command ReflectionTypeInitializer makes from the latest message. The tree is playmat 1, players
 * 2 and 3, zones 4 and 5, and unit 7 in zone 4. One test also checks how the command classifies
 * the attribute: health, armor or death info.
 */
using System.Collections.Generic;
using phoenix.attributes;
using phoenix.data.Cards;
using phoenix.match.commands.message.entities;
using phoenix.util;
using solnerex.core;
using solnerex.core.account;
using solnerex.core.attributes;
using solnerex.core.attributes.messages;
using solnerex.core.match;
using solnerex.core.session;
using solnerex.core.wargServer;
using UnityEngine;
using Xunit;

namespace Phoenix.Tests.Match
{
    public class ModifyAttributeTests : TestEngine
    {
        readonly AsyncWargSession session = new AsyncWargSession();
        readonly PhoenixEntities entities;
        readonly List<AttributeModified> received = new List<AttributeModified>();

        public ModifyAttributeTests()
        {
            AttributeDefinitions.Initialize(PhoenixAttributes.Definitions);
            var provider = Create<SessionProvider>();
            provider.gameObject.AddComponent<SessionOptions>();
            provider.Initialize(session);
            // Every AttributeModified the session delivers is appended here; `receive` runs the
            // last one.
            provider.AddListener<AttributeModified>(received.Add);
            // playmat 1; players 2 (1001) and 3 (2002); their zones 4 and 5; a unit 7 in zone 4
            entities = PhoenixEntities.Create(new AccountID("1001"), new AccountID("2002"), new[]
            {
                entity(1, 0, null), entity(2, 1, "1001"), entity(3, 1, "2002"), entity(4, 2, "1001"), entity(5, 3, "2002"), entity(7, 4, "1001")
            });
            Create<AnimationMatchData>().Initialize(new GameID("g1"), entities);
        }

        static SerializedEntity entity(int id, int parent, string owner)
        {
            // A parent of 0 means no parent, and a null owner means no owning player.
            return new SerializedEntity { EntityID = new EntityID(id), ParentID = parent == 0 ? null : new EntityID(parent), OwningPlayerID = owner == null ? null : new AccountID(owner) };
        }

        void receive(int entityID, int attribute, string value)
        {
            // The attribute is named by its key, and the value is raw JSON, so a string must be
            // passed already quoted, as in "\"slain\"".
            session.Receive("{\"type\":\"AttributeModified\",\"gameID\":\"g1\",\"entityID\":" + entityID + ",\"attribute\":{\"name\":" + attribute + ",\"value\":" + value + "}}");
            EngineLoop.Frame();
            Run(ReflectionTypeInitializer.CreateMessageCommand(received[received.Count - 1]));
        }

        [Fact]
        public void AnAttributeModifiedFromTheSessionChangesTheEntitysAttribute()
        {
            // Health 3 on unit 7 sets the attribute, and the command reports it as health only.
            receive(7, PhoenixAttributes.Health.Key, "3");

            Assert.Equal(3, entities[new EntityID(7)].GetAttribute(PhoenixAttributes.Health).Value);
            var command = (ModifyAttribute)ReflectionTypeInitializer.CreateMessageCommand(received[0]);
            Assert.True(command.IsHealthAttribute());
            Assert.False(command.IsArmorAttribute());
            Assert.False(command.IsDeathInfo());
        }

        [Fact]
        public void ADeathInfoIsToldApartAndAnUnknownEntityIsLeftAlone()
        {
            receive(7, PhoenixAttributes.DeathInfoAttr.Key, "\"slain\"");
            // Entity 99 is not in the tree: the armor message is still classified, but no entity
            // 99 is created.
            receive(99, PhoenixAttributes.Armor.Key, "2");

            Assert.Equal("slain", entities[new EntityID(7)].GetAttribute(PhoenixAttributes.DeathInfoAttr).Value);
            Assert.True(((ModifyAttribute)ReflectionTypeInitializer.CreateMessageCommand(received[0])).IsDeathInfo());
            Assert.True(((ModifyAttribute)ReflectionTypeInitializer.CreateMessageCommand(received[1])).IsArmorAttribute());
            Assert.False(entities.All.ContainsKey(new EntityID(99)));
        }

        [Fact]
        public void AUnitIsControlledByThePlayerWhoseZoneHoldsIt()
        {
            // Zone 4 belongs to player 2, so player 2 controls the unit; once zone 5 holds it,
            // player 3 does, and player 2 itself has no controlling player.
            var unit = entities[new EntityID(7)];
            Assert.Equal(new EntityID(2), unit.GetOne<EntityInPlayData>().ControllingPlayer);

            entities[new EntityID(5)].AddChild(unit);

            Assert.Equal(new EntityID(3), unit.GetOne<EntityInPlayData>().ControllingPlayer);
            Assert.Null(entities[new EntityID(2)].GetOne<EntityInPlayData>().ControllingPlayer);
        }
    }
}
