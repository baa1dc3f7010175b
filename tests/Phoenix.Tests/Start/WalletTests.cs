/*
 * Checks a WalletProvider fed by a PhoenixWalletSource. Setting the source on an initialized
 * session sends GetWallet, and a CurrencyBalances answer, handled on the next frame, fills the
 * per-currency wallets and marks the provider Initialized. A source set before the session is up
 * sends nothing and waits for Request. The constructor only creates the session and the wallet, so
 * each test picks whether the session is initialized before or after setSource.
 */
using phoenix.commerce;
using solnerex.core.commerce;
using solnerex.core.session;
using solnerex.core.wargServer;
using UnityEngine;
using Xunit;

namespace Phoenix.Tests.Start
{
    /// The wallet as GameInit joins it: WalletProvider with a PhoenixWalletSource built by the WalletFactory.
    public class WalletTests : TestEngine
    {
        const int Stones = (int)CurrencyTypes.PhoenixStones;
        readonly SessionProvider session;
        readonly AsyncWargSession wargSession = new AsyncWargSession();
        readonly WalletProvider wallet;

        public WalletTests()
        {
            session = Create<SessionProvider>();
            wallet = Create<WalletProvider>();
        }

        void setSource()
        {
            wallet.SetSource(new PhoenixWalletSource(session, Create<WalletFactory>()));
        }

        [Fact]
        public void TheWalletAsksTheSessionAndFillsFromItsAnswer()
        {
            session.Initialize(wargSession);
            setSource();

            string json;
            Assert.True(wargSession.TryTakeOutgoing(out json));
            Assert.Equal("{\"type\":\"GetWallet\"}", json);
            Assert.False(wallet.Initialized);

            // The currency's wallet is taken before the answer comes; that same object later shows
            // the new balance and a changed Version.
            var stones = wallet.Get(Stones);
            var version = stones.Version;
            wargSession.Receive("{\"type\":\"CurrencyBalances\",\"balances\":[{\"currency\":400391,\"amount\":1250},{\"currency\":1,\"amount\":30}]}");
            EngineLoop.Frame();

            Assert.True(wallet.Initialized);
            Assert.Equal(1250, stones.GetValue());
            Assert.Equal(30, wallet.Get((int)CurrencyTypes.PhoenixBux).GetValue());
            Assert.NotEqual(version, stones.Version);
        }

        [Fact]
        public void BeforeTheSessionIsUpNothingIsAskedUntilTheWalletIsRequestedAgain()
        {
            setSource();
            string json;
            // The session is not initialized yet, so setting the source sends nothing.
            Assert.False(wargSession.TryTakeOutgoing(out json));

            session.Initialize(wargSession);
            wallet.Request();
            Assert.True(wargSession.TryTakeOutgoing(out json));
            Assert.Equal("{\"type\":\"GetWallet\"}", json);
        }

        [Fact]
        public void AClientOffsetShowsUntilTheServerChangesTheBalance()
        {
            session.Initialize(wargSession);
            setSource();
            wargSession.Receive("{\"type\":\"CurrencyBalances\",\"balances\":[{\"currency\":400391,\"amount\":100}]}");
            EngineLoop.Frame();

            var stones = (PhoenixCurrencyWallet)wallet.Get(Stones);
            // An offset of -40 on a balance of 100 shows 60; the next server balance of 70 then
            // shows as 70, not 30, so the offset no longer applies.
            stones.SetClientOffset(-40);
            Assert.Equal(60, stones.GetValue());

            wargSession.Receive("{\"type\":\"CurrencyBalances\",\"balances\":[{\"currency\":400391,\"amount\":70}]}");
            EngineLoop.Frame();
            Assert.Equal(70, stones.GetValue());
        }
    }
}
