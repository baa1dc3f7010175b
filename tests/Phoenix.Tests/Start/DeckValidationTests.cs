using System;
using System.Collections.Generic;
using System.Linq;
using phoenix.attributes;
using phoenix.collection;
using phoenix.data;
using phoenix.enums;
using solnerex.core.archetypes;
using solnerex.core.attributes;
using solnerex.core.collection;
using solnerex.core.deck;
using solnerex.core.session;
using solnerex.core.wargServer;
using UnityEngine;
using Xunit;

namespace Phoenix.Tests.Start
{
    /// The decks that GameInit's PhoenixDecks makes: each knows whether the constructed rules and the collection allow it.
    public class DeckValidationTests : TestEngine
    {
        readonly AsyncWargSession wargSession = new AsyncWargSession();
        readonly Archetypes archetypes;
        readonly ArchetypeID power;
        readonly ArchetypeID[] units;

        public DeckValidationTests()
        {
            AttributeDefinitions.Initialize(PhoenixAttributes.Definitions);
            var session = Create<SessionProvider>();
            session.gameObject.AddComponent<SessionOptions>();
            session.Initialize(wargSession);
            archetypes = Create<Archetypes>();
            power = card(CardTypes.Power);
            units = Enumerable.Range(0, 12).Select(i => card(CardTypes.Unit)).ToArray();
            var collection = Create<Collection>();
            collection.SetSource(new WaryWargCollectionSource(session));
            wargSession.Receive("{\"type\":\"CollectionCountFound\",\"collectionCountList\":[" +
                string.Join(",", units.Concat(new[] { power }).Select(id => "{\"archetypeID\":\"" + id + "\",\"tradable\":0,\"nontradable\":40}")) + "]}");
            EngineLoop.Frame();
        }

        ArchetypeID card(CardTypes type)
        {
            var attributes = new MutableAttributes();
            attributes.Update(new IAttribute[] { new ReadOnlyAttribute<CardTypes?>(PhoenixAttributes.CardType.Key, type, type, null) });
            var id = new ArchetypeID(Guid.NewGuid());
            archetypes.Set(new[] { PhoenixArchetypes.CreateArchetype(id, attributes) });
            return id;
        }

        static DeckComponent deck(IEnumerable<ArchetypeID> cards)
        {
            return PhoenixDecks.Create(new SerializableDeck
            {
                DeckID = new DeckID(Guid.NewGuid()),
                Name = "Embers",
                Attributes = new MutableAttributes(),
                Piles = new Dictionary<string, ArchetypeID[]> { { "GeneralPile", cards.ToArray() } },
            });
        }

        [Fact]
        public void AFullOwnedDeckIsValidOnTheClientAndOneBelowTheMinimumIsNot()
        {
            var full = Enumerable.Repeat(power, 30).Concat(units.SelectMany(u => Enumerable.Repeat(u, 4))).ToList();
            Assert.True(deck(full).GetOne<DeckValidationData>().ClientValid);

            Assert.False(deck(full.Skip(4)).GetOne<DeckValidationData>().ClientValid);
        }
    }
}
