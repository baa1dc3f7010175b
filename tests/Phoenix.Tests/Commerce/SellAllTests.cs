/*
 * Tests the sell-all provider through an in-memory warg session. The constructor sets up attribute
 * definitions, a session, three archetypes, a collection fed from that session, singles pricing, a
 * transaction mutex, and the provider on a WalletFactory object. It then plays collection counts
 * of 6, 5 and 4 copies and the singles prices into the session, requests the sell data and waits
 * for it. Finally it drains whatever was sent, so each test starts with an empty outbox. The
 * static helpers build the JSON that the session receives.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using phoenix.attributes;
using phoenix.commerce;
using phoenix.data;
using phoenix.enums;
using solnerex.core.archetypes;
using solnerex.core.attributes;
using solnerex.core.collection;
using solnerex.core.session;
using solnerex.core.wargServer;
using UnityEngine;
using Xunit;

namespace Phoenix.Tests.Commerce
{
    /// The rules of selling every copy beyond four (SellAllDataProvider): counted from the collection, priced from the
    /// singles prices and their overrides; the sale against the stand-in, loaded as the game loads it, is PurchaseTests'.
    public class SellAllTests : TestEngine
    {
        /// <summary>
        /// Scout and Wisp are common and Dragon is rare. With 6, 5 and 4 copies, Scout has 2 copies
        /// beyond four, Dragon has 1 and Wisp has none.
        /// </summary>
        static readonly ArchetypeID Scout = new ArchetypeID("7b0c6f3e-2a41-4c5e-9d0e-1f6a8c3b7d01");
        static readonly ArchetypeID Dragon = new ArchetypeID("7b0c6f3e-2a41-4c5e-9d0e-1f6a8c3b7d02");
        static readonly ArchetypeID Wisp = new ArchetypeID("7b0c6f3e-2a41-4c5e-9d0e-1f6a8c3b7d03");
        /// <summary>
        /// Carries both directions: receive() pushes incoming JSON, and drainOutgoing() collects
        /// what the code under test sent.
        /// </summary>
        readonly AsyncWargSession wargSession = new AsyncWargSession();
        readonly SessionProvider session;
        readonly SinglesPricingProvider pricing;
        readonly SellAllDataProvider sellAll;

        public SellAllTests()
        {
            AttributeDefinitions.Initialize(PhoenixAttributes.Definitions);
            session = Create<SessionProvider>();
            session.Initialize(wargSession);
            Create<Archetypes>().Set(new[] { card(Scout, Rarities.Common), card(Dragon, Rarities.Rare), card(Wisp, Rarities.Common) });
            Create<Collection>().SetSource(new WargCollectionSource(session));
            pricing = Create<SinglesPricingProvider>();
            Create<TransactionMutex>();
            sellAll = Create<WalletFactory>().gameObject.AddComponent<SellAllDataProvider>();

            // The pricing request's outgoing message is discarded along with the others by
            // drainOutgoing() at the end of the constructor.
            pricing.Request();
            receive("{\"type\":\"CollectionCountFound\",\"collectionCountList\":[" + count(Scout, 6) + "," + count(Dragon, 5) + "," + count(Wisp, 4) + "]}");
            // Sell prices are 5 for common and 40 for rare, with premium prices of 50 and 400.
            // Both buy price sets use the same JSON.
            receive("{\"type\":\"PhoenixSinglesPrices\",\"sellPrices\":" + sell(5, 40) + ",\"premiumSellPrices\":" + sell(50, 400) + ",\"buyPrices\":" + buy + ",\"premiumBuyPrices\":" + buy + "}");
            sellAll.Request();
            Assert.True(EngineLoop.RunUntil(() => sellAll.Initialized, 1f));
            // Clearing setup traffic here lets the second test's Assert.Single see only the sale
            // message.
            drainOutgoing();
        }

        /// <summary>
        /// Buy prices are never asserted; this one string serves for both the normal and the
        /// premium buy sets.
        /// </summary>
        const string buy = "{\"commonCost\":50,\"uncommonCost\":100,\"rareCostMap\":{\"1\":400},\"legendaryCostMap\":{\"1\":1600},\"weeklyCost\":400}";

        /// <summary>
        /// Only the common and rare sell prices vary; the other rarities get fixed values.
        /// </summary>
        static string sell(int common, int rare)
        {
            return "{\"commonPrice\":" + common + ",\"uncommonPrice\":10,\"rarePriceMap\":{\"1\":" + rare + "},\"legendaryPriceMap\":{\"1\":400},\"weeklyPrice\":40}";
        }

        /// <summary>
        /// Every copy is tradable here, and nontradable is always 0.
        /// </summary>
        static string count(ArchetypeID id, int copies)
        {
            return "{\"archetypeID\":\"" + id + "\",\"tradable\":" + copies + ",\"nontradable\":0}";
        }

        /// <summary>
        /// Every card is a Unit with ConstructedPointing 1, so rarity is the only attribute that
        /// differs between them.
        /// </summary>
        static ArchetypeComponent card(ArchetypeID id, Rarities rarity)
        {
            var attributes = new MutableAttributes();
            attributes.Update(new IAttribute[]
            {
                new ReadOnlyAttribute<CardTypes?>(PhoenixAttributes.CardType.Key, CardTypes.Unit, CardTypes.Unit, null),
                new ReadOnlyAttribute<Rarities?>(PhoenixAttributes.Rarity.Key, rarity, rarity, null),
                new ReadOnlyAttribute<int?>(PhoenixAttributes.ConstructedPointing.Key, 1, 1, null),
            });
            return PhoenixArchetypes.CreateArchetype(id, attributes);
        }

        /// <summary>
        /// The frame after each message lets its handlers run before the test goes on.
        /// </summary>
        void receive(string json)
        {
            wargSession.Receive(json);
            EngineLoop.Frame();
        }

        /// <summary>
        /// Empties the session's outgoing queue into parsed objects; an empty list means nothing
        /// was sent.
        /// </summary>
        List<JObject> drainOutgoing()
        {
            var sent = new List<JObject>();
            string json;
            while (wargSession.TryTakeOutgoing(out json)) sent.Add(JObject.Parse(json));
            return sent;
        }

        [Fact]
        public void TheCopiesBeyondFourArePricedByRarityAndATimedOverrideCountsForItsQuantity()
        {
            // Common: Scout's 2 extra copies at 5 each give 2 cards for 10, and Wisp adds none.
            // Rare: Dragon's 1 extra copy at 40. The total is 10 + 40 = 50.
            var data = sellAll.SellData;
            Assert.True(sellAll.AnyToSell);
            Assert.Equal(2, data.SellCards[Rarities.Common].CardCount);
            Assert.Equal(10, data.SellCards[Rarities.Common].TotalCost);
            Assert.Equal(1, data.SellCards[Rarities.Rare].CardCount);
            // No legendary card is owned, so that rarity cannot be sold.
            Assert.False(data.CanSell(Rarities.Legendary));
            Assert.Equal(50, sellAll.TotalSellValue);

            var now = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
            // Scout's override ends an hour from now and Dragon's ended an hour ago; each applies
            // to a quantity of 1.
            receive("{\"type\":\"OverridePrices\",\"prices\":[" + sellOverride(Scout, 20, now + 3600000) + "," + sellOverride(Dragon, 100, now - 3600000) + "]}");
            // One Scout copy sells at the override price of 20 and the other at 5. Dragon's
            // expired override leaves its price at 40.
            Assert.Equal(20 + 5 + 40, sellAll.TotalSellValue);
        }

        static string sellOverride(ArchetypeID id, int price, long endTime)
        {
            return "{\"buySell\":\"Sell\",\"archetypeID\":\"" + id + "\",\"price\":" + price + ",\"quantity\":1,\"endTime\":" + endTime + "}";
        }

        [Fact]
        public void AClearedRarityIsNotSoldAndARefusedSaleFreesTheTransaction()
        {
            var data = sellAll.SellData;
            // Clearing common takes Scout out of the sale, leaving only Dragon's single rare copy.
            sellAll.ClearSellListRarity(Rarities.Common);
            Assert.False(data.CanSell(Rarities.Common));
            // One frame after SellAll, exactly one outgoing message is expected, and its
            // archetypes object names only Dragon.
            sellAll.SellAll();
            EngineLoop.Frame();
            var sent = Assert.Single(drainOutgoing());
            Assert.Equal(new[] { Dragon.ToString() }, ((JObject)sent["archetypes"]).Properties().Select(p => p.Name));

            // The failure must release the transaction. The total returns to 50, which means
            // Scout's common copies are counted again (10 + 40).
            receive("{\"type\":\"ArchetypesSellFailure\",\"error\":\"prices changed\"}");
            Assert.True(EngineLoop.RunUntil(() => sellAll.TransactionAvailable, 1f));
            Assert.Equal(50, sellAll.TotalSellValue);
        }
    }
}
