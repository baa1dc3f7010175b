using System.Linq;
using phoenix.commerce;
using phoenix.commerce.data;
using phoenix.commerce.openPackDisplay;
using phoenix.data.Cards;
using phoenix.enums;
using phoenix.commerce.commands;
using solnerex.core;
using solnerex.core.archetypes;
using solnerex.core.collection;
using solnerex.core.commerce;
using UnityEngine;
using Xunit;

namespace Phoenix.Tests.Server
{
    /// Buying with gold from the stand-in server, as the game's purchase commands ask it: the gold leaves alice's wallet and
    /// the cards enter her collection; what the wallet can't pay is refused with the reason.
    public class PurchaseTests : ServerTest
    {
        /// <summary>
        /// The pack archetype that is both bought and opened; it is also counted in the collection
        /// as an owned, unopened pack.
        /// </summary>
        static readonly ArchetypeID Pack = new ArchetypeID("5b0c6f3e-2a41-4c5e-9d0e-1f6a8c3b7d04");
        /// <summary>
        /// A single card archetype that the account already holds three copies of (five after
        /// buying two).
        /// </summary>
        static readonly ArchetypeID Scout = new ArchetypeID("5b0c6f3e-2a41-4c5e-9d0e-1f6a8c3b7d01");

        readonly ICurrencyWallet gold;
        readonly Collection collection;

        public PurchaseTests()
        {
            LogIn("alice", "wonderland");
            // Registered before any purchase command runs, because the commands are created and
            // run in the tests that follow.
            Create<TransactionMutex>();
            gold = WalletProvider.Find().Get((int)CurrencyTypes.PhoenixBux);
            collection = Finder.FindOrThrow<Collection>();
        }

        /// <summary>
        /// Counts every copy of every card the collection holds, so a pack's effect shows as a
        /// difference and not as an absolute count.
        /// </summary>
        int cards()
        {
            int total = 0;
            foreach (var count in collection.CardCounts.Values) total += count.Total;
            return total;
        }

        [Fact]
        public void APackBoughtWithGoldOpensIntoItsCardsUntilTheWalletCannotPay()
        {
            // The account starts with 250 gold. Each pack costs 100, so two packs leave 50 and a
            // third is refused.
            Assert.Equal(250, gold.GetValue());
            Create<phoenix.commerce.external.GoToExternalProductSuggestion>();
            var tile = Create<SubscriptionProvider>("pack tile");
            tile.Data = Archetypes.Find().All[Pack].Composition;
            var price = tile.gameObject.AddComponent<UnityEngine.UI.Button>();
            tile.gameObject.AddComponent<phoenix.commerce.renderers.PriceInteractable>();
            // One frame lets the price renderer judge the tile against the wallet before the first
            // check.
            EngineLoop.Frame();
            Assert.True(price.interactable);
            int before = cards();
            var first = new PurchaseAndOpen(Pack, "PhoenixBux");
            Run(first);
            Run(new PurchaseAndOpen(Pack, "PhoenixBux"));

            // Each pack opens into 12 cards, so two packs add 24 to the collection.
            Assert.Equal(12, first.Response.Items.Length);
            Assert.Equal(50, gold.GetValue());
            Assert.Equal(before + 24, cards());

            var third = new PurchaseAndOpen(Pack, "PhoenixBux");
            Run(third);
            // A refused purchase gives no response and its reason in Error. The wallet and the
            // collection stay as they were.
            Assert.Null(third.Response);
            Assert.Equal("Not enough PhoenixBux: 100 needed, 50 held.", third.Error);
            EngineLoop.Frame();
            Assert.False(price.interactable); // the tile's price is no longer affordable
            Assert.Equal(50, gold.GetValue());
            Assert.Equal(before + 24, cards());
        }

        [Fact]
        public void SingleCardsAreBoughtWithGoldAtTheirPriceAndTheCopiesBeyondFourAreSoldBackAll()
        {
            // Two copies at 40 gold each: 250 - 80 = 170. Three copies held before the purchase
            // make five.
            var buy = new PurchaseSingleArchetypes(Scout, 40, 2);
            Run(buy);

            Assert.Null(buy.Error);
            Assert.Equal(2, buy.Response.Archetypes[Scout]);
            Assert.Equal(170, gold.GetValue());
            Assert.Equal(5, collection.GetTotalCount(Scout));

            var sellAll = Finder.FindOrThrow<SellAllDataProvider>(); // loaded with the account's data, as SellAllDataController finds it
            // Only copies beyond four are sold, so the one extra common is the whole sale, worth
            // 5.
            Assert.Equal(1, sellAll.SellData.SellCards[Rarities.Common].CardCount); // the dialog it shows
            Assert.Equal(5, sellAll.TotalSellValue);
            sellAll.SellAll();
            // The sale is asynchronous. Waiting ends when the provider can take a new transaction
            // and nothing is left to sell.
            Assert.True(EngineLoop.RunUntil(() => sellAll.TransactionAvailable && !sellAll.AnyToSell, 5f));
            Assert.Equal(4, collection.GetTotalCount(Scout));
            // 45 stones after a sale worth 5 means 40 were held before it.
            Assert.Equal(45, WalletProvider.Find().Get((int)CurrencyTypes.PhoenixStones).GetValue()); // sold for stones
        }
    
        [Fact]
        public void APackBoughtWithStonesIsKeptAndAnOwnedPackOpensOnThePackScreenIntoItsCardsRarestFirstWithTheCommonOnesFaceUp()
        {
            var screen = new GameObject("OpenPacks");
            screen.AddComponent<OpenPackModel>();
            var packs = screen.AddComponent<OpenPacksController>();
            EngineLoop.Frame();
            // The account already owns one unopened pack. The model must load it before the
            // purchase, or the count below would not show the second.
            Assert.True(EngineLoop.RunUntil(() => packs.Model.OwnedPackCount() == 1, 5f));
            // A pack bought with stones is kept unopened rather than opened, unlike
            // PurchaseAndOpen.
            Run(new PurchaseProductsCommand(Pack, "PhoenixStones")); // a second one, bought unopened
            Assert.Equal(2, packs.Model.OwnedPackCount());
            Assert.Equal(20, WalletProvider.Find().Get((int)CurrencyTypes.PhoenixStones).GetValue());

            // Opening one of the two owned packs leaves one, which the collection check below
            // confirms.
            packs.OpeningAPack(packs.Model.GetNextPackIDToOpen(1), null, 1);
            Assert.True(packs.OpenInProgress);
            Assert.True(EngineLoop.RunUntil(() => !packs.OpenInProgress, 5f));

            var cards = packs.Model.PresentedItems.Select(c => c.GetOne<CardTypeData>()).ToList();
            Assert.Equal(12, cards.Count);
            // The presented order must equal the same cards sorted by descending rarity.
            Assert.Equal(cards.OrderByDescending(c => c.Rarity).Select(c => c.Rarity), cards.Select(c => c.Rarity));
            // Exactly the common cards start revealed; every rarer card starts face down.
            Assert.All(packs.Model.PresentedItems, c => Assert.Equal(c.GetOne<CardTypeData>().Rarity == Rarities.Common, c.GetOne<RevealedComponent>().Revealed));
            Assert.Equal(1, collection.GetTotalCount(Pack));
            Assert.Equal(packs.Model.PresentedItems.Any(c => !c.GetOne<RevealedComponent>().Revealed), packs.HaveCardToReveal);

            // RevealCardIfNeeded turns over every face-down card, not just one.
            Run(packs.RevealCardIfNeeded(0.1f));
            Assert.All(packs.Model.PresentedItems, c => Assert.True(c.GetOne<RevealedComponent>().Revealed));
        }
    }
}
