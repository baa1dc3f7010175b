/*
 * Checks how card archetypes become typed card data. The first test starts a local platform and
 * gateway from data.json, connects and authenticates through them, and lets the archetypes and
 * collection providers load from the session; it then reads the data of four archetypes by ID. The
 * other two tests build archetypes directly from hand-filled attribute sets and check the card
 * text, including how it follows later attribute changes. The constructor registers attribute
 * definitions and English localization before the Archetypes provider is created.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using GameServer;
using phoenix;
using phoenix.attributes;
using phoenix.commerce.commands;
using phoenix.data;
using phoenix.data.Cards;
using phoenix.enums;
using phoenix.localization.commands;
using phoenix.login.commands;
using phoenix.preferences;
using solnerex.core.abilities;
using solnerex.core.match;
using solnerex.core.archetypes;
using solnerex.core.attributes;
using solnerex.core.collection;
using solnerex.core.commands;
using solnerex.core.localization.service;
using solnerex.core.networking.wargServer;
using solnerex.core.platform.providers;
using solnerex.core.session;
using solnerex.core.wargServer;
using solnerex.core.wargServer.connectors;
using UnityEngine;
using Xunit;

namespace Phoenix.Tests.Model
{
    /// Card data as the game builds it: the archetypes the server defines, built by PhoenixArchetypes into a card's
    /// type, cost, colours, stats, text, hangers and commerce data.
    public class CardTests : TestEngine
    {
        /// <summary>
        /// These are the archetype IDs of four entries that data.json must contain; the gateway's
        /// collection reply also names the first one.
        /// </summary>
        const string Scout = "5b0c6f3e-2a41-4c5e-9d0e-1f6a8c3b7d01";
        const string Verdict = "5b0c6f3e-2a41-4c5e-9d0e-1f6a8c3b7d02";
        const string Sigil = "5b0c6f3e-2a41-4c5e-9d0e-1f6a8c3b7d03";
        const string Pack = "5b0c6f3e-2a41-4c5e-9d0e-1f6a8c3b7d04";

        readonly Archetypes archetypes;

        public CardTests()
        {
            AttributeDefinitions.Initialize(PhoenixAttributes.Definitions);
            Create<LocalizationProvider>();
            Run(new InitializeLocalization(TextLocalization.Locale.en, false));
            archetypes = Create<Archetypes>();
        }

        /// <summary>
        /// Puts one value into the set, using it in both of the first two slots and default(T) in
        /// the last. It then returns the set's live attribute for that definition.
        /// </summary>
        static MutableAttribute<T> set<T>(MutableAttributes attributes, AttributeDefinition<T> definition, T value)
        {
            attributes.Update(new IAttribute[] { new ReadOnlyAttribute<T>(definition.Key, value, value, default(T)) });
            return attributes.GetAttribute(definition);
        }

        [Fact]
        public void TheCardsTheGatewayDefinesBecomeCardDataWithTypeCostColoursStatsTextHangersAndCommerce()
        {
            // The accounts and the card definitions both come from data.json next to the test
            // assembly.
            var data = Path.Combine(AppContext.BaseDirectory, "data.json");
            var accounts = Accounts.Load(data);
            var platform = new Platform(accounts);
            // Port 0 lets the system pick a free port. The platform's Url and the gateway's Port
            // are read back after starting.
            platform.Start("http://127.0.0.1:0").Wait();
            var gateway = new Gateway(accounts, data);
            // The gateway answers a collection count request with four tradable copies of Scout
            // and none nontradable. The ownership assertions below rest on this reply.
            gateway.On("GetCollectionCount", (client, message) => client.Send("CollectionCountFound", new JsonObject
            {
                ["collectionCountList"] = new JsonArray(new JsonObject { ["archetypeID"] = Scout, ["tradable"] = 4, ["nontradable"] = 0 })
            }));
            gateway.Start(0);
            try
            {
                // Prefs and the cached token are reset before the auth URL is pointed at the local
                // platform. They are reset again in finally so that no state leaks into later
                // tests.
                Prefs.Reset();
                Prefs.Instance.PlatformAuthURL.Get().Change(platform.Url);
                PlatformProvider.ClearToken();
                Create<PlatformProvider>();
                var session = Create<SessionProvider>();
                var systemInfo = new SOLNEREXSystemInfo(new Dictionary<string, string> { { "Layout", "Desktop" }, { "Screen.Dpi", "-1" } });
                var connector = new GatewayConnector("127.0.0.1", gateway.Port, true, "1.23.3.3313", systemInfo, new WargSocketLogConfiguration(false, LogType.Error));
                var connection = new AsyncConnection(connector);
                // Connect and Authenticate run to completion before the session provider takes the
                // connection's session.
                Run(new Connect(connection, connector));
                Run(new Authenticate(connection, "alice", "wonderland"));
                session.Initialize(connection.Session);
                var collection = Create<Collection>();
                collection.SetSource(new WargCollectionSource(session));
                archetypes.SetSource(new WargArchetypesSource(session, Create<CommandExecutor>(), new PhoenixArchetypes(), null, 2));

                // Waits for both providers with a limit of 5; the message is reported if they do
                // not finish in time.
                Assert.True(EngineLoop.RunUntil(() => archetypes.Initialized && collection.Initialized, 5f), "the card definitions did not come");
                Assert.Equal(20, archetypes.All.Count);

                var scout = archetypes.All[new ArchetypeID(Scout)].Composition;
                var type = scout.GetOne<CardTypeData>();
                Assert.Equal(CardTypes.Unit, type.CardType);
                Assert.Equal(VisualCardTypes.Unit, type.GetVisualType());
                Assert.Equal(Rarities.Common, type.Rarity);
                Assert.Equal(2, scout.GetOne<CardCostData>().Cost);
                Assert.Equal(new[] { Colors.Fire }, scout.GetOne<CardColorsData>().ToArray());
                Assert.Equal(2, scout.GetOne<CardStatsData>().Strength);
                Assert.Equal(1, scout.GetOne<CardStatsData>().Health);
                // Carriage returns are stripped so the check holds whatever line endings the text
                // uses.
                Assert.Equal("<b>Flying, Warcry 2</b>\nDeals 2 damage to each flyer.\n", scout.GetOne<CardTextLookup>().DisplayText.Replace("\r", ""));
                Assert.Equal("First to the fire.", scout.GetOne<CardTextLookup>().FlavorText);
                Assert.Equal(new[] { "Flying" }, scout.GetOne<HangerData>().KeywordsAndGameTerms);
                Assert.Equal("Ember Scout", scout.GetOne<PhoenixCardArchetype>().NameData.Name);
                // The four owned copies come from the gateway's reply; with them the card can be
                // sold but not bought.
                Assert.Equal(4, scout.GetOne<SingleCommerceData>().GetOwned());
                Assert.False(scout.GetOne<SingleCommerceData>().CanBuy());
                Assert.True(scout.GetOne<SingleCommerceData>().CanSell());

                var verdict = archetypes.All[new ArchetypeID(Verdict)].Composition;
                // A cost listing Justice twice counts it once among the unique colours, and two
                // unique colours make the card multi-colour.
                Assert.Equal(new[] { Colors.Time, Colors.Justice, Colors.Justice }, verdict.GetOne<CardCostData>().ManaCost);
                Assert.Equal(new[] { Colors.Time, Colors.Justice }, verdict.GetOne<CardCostData>().UniqueColors);
                Assert.True(verdict.GetOne<CardColorsData>().IsMultiColor);
                Assert.Equal("Fast", verdict.GetOne<CardTypeData>().FormattedTypeLine);
                Assert.True(verdict.GetOne<SingleCommerceData>().CanBuy());

                var sigil = archetypes.All[new ArchetypeID(Sigil)].Composition;
                Assert.True(sigil.GetOne<CardTypeData>().IsFreeMana);
                Assert.False(sigil.GetOne<SingleCommerceData>().CanBuy());

                var pack = archetypes.All[new ArchetypeID(Pack)].Composition;
                // A pack carries product data but no card type data.
                Assert.False(pack.Has<CardTypeData>());
                Assert.Equal(ProductTypes.Packs, pack.GetOne<ProductData>().ProductType);
                Assert.True(pack.GetOne<ProductData>().Purchaseable);
            }
            finally
            {
                // Teardown runs even when an assertion fails, stopping both servers and clearing
                // the token and Prefs.
                gateway.Stop();
                platform.Stop().Wait();
                PlatformProvider.ClearToken();
                Prefs.Reset();
            }
        }

        [Fact]
        public void AbilityTextsFollowTheAttributesTheirTokensNameAndAnUnknownTokenStaysAsWritten()
        {
            // The ability is registered under its ID in the provider, and the card lists that ID,
            // so the card's text comes from the ability's game text.
            var abilities = Create<AbilitiesProvider>();
            var abilityID = new AbilityID("scorch");
            var abilityAttributes = new MutableAttributes();
            set(abilityAttributes, PhoenixAttributes.GameText, (solnerex.core.localization.LocalizableText)"Scorch: deal {Strength} damage, {Frobnicate}, {KeywordList.Contains(Flying)}.");
            abilities.All[abilityID] = new AbilityComponent(abilityID, abilityAttributes);

            var attributes = new MutableAttributes();
            set(attributes, PhoenixAttributes.CardType, (CardTypes?)CardTypes.Unit);
            set(attributes, PhoenixAttributes.Strength, (int?)3);
            set(attributes, PhoenixAttributes.KeywordList, new[] { Keywords.Flying });
            set(attributes, PhoenixAttributes.AbilityDefs, new[] { abilityID });
            var card = (PhoenixCardArchetype)PhoenixArchetypes.CreateArchetype(new ArchetypeID(Guid.NewGuid()), attributes);

            // {Strength} becomes 3 from the card's attributes, {KeywordList.Contains(Flying)}
            // becomes True, and the unknown {Frobnicate} is left as written. The Flying keyword
            // line comes first inside its colour tag. Bold tags and carriage returns are stripped
            // before comparing.
            Assert.Equal("<color=00F620>Flying</color>\nScorch: deal 3 damage, {Frobnicate}, True.\n", card.CardTextLookup.DisplayText.Replace("<b>", "").Replace("</b>", "").Replace("\r", ""));

            // Raising Strength to 5 on the same attribute set must bump the lookup's version and
            // rewrite the text, without rebuilding the card.
            var version = card.CardTextLookup.Version;
            set(attributes, PhoenixAttributes.Strength, (int?)5);
            Assert.NotEqual(version, card.CardTextLookup.Version);
            Assert.Contains("deal 5 damage", card.CardTextLookup.DisplayText);
        }

        [Fact]
        public void AKillerOrAegisKeywordIsGreyInPlayUntilTheCardHasTheStatus()
        {
            var attributes = new MutableAttributes();
            set(attributes, PhoenixAttributes.CardType, (CardTypes?)CardTypes.Unit);
            set(attributes, PhoenixAttributes.KeywordList, new[] { Keywords.Killer });
            set(attributes, PhoenixAttributes.InPlay, (bool?)true);
            // Built directly with the constructor: the card is in play and has Killer in its
            // keyword list but not in its status list.
            var card = new PhoenixCardArchetype(new ArchetypeID(Guid.NewGuid()), attributes);

            // The keyword shows in grey while the status is missing, yet the keyword lookup still
            // reports it.
            Assert.Equal("<b><color=555555>Killer</color></b>", card.CardTextLookup.DisplayText);
            Assert.True(card.CardTextLookup.Keywords.HasKeyword(Keywords.Killer));

            set(attributes, PhoenixAttributes.StatusList, new[] { Statuses.Killer });
            // Once Killer is added as a status, the same text switches to the colour that Flying
            // used above.
            Assert.Equal("<b><color=00F620>Killer</color></b>", card.CardTextLookup.DisplayText);
        }
    }
}
