using phoenix.commerce;
using phoenix.commerce.commands;
using solnerex.core;
using solnerex.core.archetypes;
using solnerex.core.collection;
using solnerex.core.commerce;
using Xunit;

namespace Phoenix.Tests.Server
{
    /// Buying with gold from the stand-in server, as the game's purchase commands ask it: the gold leaves alice's wallet and
    /// the cards enter her collection; what the wallet can't pay is refused with the reason.
    public class PurchaseTests : ServerTest
    {
        static readonly ArchetypeID Pack = new ArchetypeID("5b0c6f3e-2a41-4c5e-9d0e-1f6a8c3b7d04");
        static readonly ArchetypeID Scout = new ArchetypeID("5b0c6f3e-2a41-4c5e-9d0e-1f6a8c3b7d01");

        readonly ICurrencyWallet gold;
        readonly Collection collection;

        public PurchaseTests()
        {
            LogIn("alice", "wonderland");
            Create<TransactionMutex>();
            gold = WalletProvider.Find().Get((int)CurrencyTypes.PhoenixBux);
            collection = Finder.FindOrThrow<Collection>();
        }

        int cards()
        {
            int total = 0;
            foreach (var count in collection.CardCounts.Values) total += count.Total;
            return total;
        }

        [Fact]
        public void APackBoughtWithGoldOpensIntoItsCardsUntilTheWalletCannotPay()
        {
            Assert.Equal(250, gold.GetValue());
            int before = cards();
            var first = new PurchaseAndOpen(Pack, "PhoenixBux");
            Run(first);
            Run(new PurchaseAndOpen(Pack, "PhoenixBux"));

            Assert.Equal(3, first.Response.Items.Length);
            Assert.Equal(50, gold.GetValue());
            Assert.Equal(before + 6, cards());

            var third = new PurchaseAndOpen(Pack, "PhoenixBux");
            Run(third);
            Assert.Null(third.Response);
            Assert.Equal("Not enough PhoenixBux: 100 needed, 50 held.", third.Error);
            Assert.Equal(50, gold.GetValue());
            Assert.Equal(before + 6, cards());
        }

        [Fact]
        public void SingleCardsAreBoughtWithGoldAtTheirPrice()
        {
            var buy = new PurchaseSingleArchetypes(Scout, 40, 2);
            Run(buy);

            Assert.Null(buy.Error);
            Assert.Equal(2, buy.Response.Archetypes[Scout]);
            Assert.Equal(170, gold.GetValue());
            Assert.Equal(5, collection.GetTotalCount(Scout));
        }
    }
}
