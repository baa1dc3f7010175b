/*
 * Scene object that hands balance queries and load requests to a wallet source that can be
 * swapped. Its Version adds a count of swaps to the current source's own version, so replacing the
 * source changes it as well as updates inside a source.
 */
using solnerex.core.data.async;
using solnerex.core.data.composition;
using UnityEngine;

namespace solnerex.core.commerce
{
    /// The player's currency balances, as its source has them.
    public class WalletProvider : MonoBehaviour, IAsyncData, IVersionedModel
    {
        IWalletSource source;
        ulong sourceChanges;

        public static WalletProvider Find()
        {
            return Finder.FindOrThrow<WalletProvider>();
        }

        public bool Initialized { get { return source != null && source.Initialized; } }

        public ulong Version { get { return sourceChanges + (source == null ? 0 : source.Version); } }

        public void SetSource(IWalletSource source)
        {
            this.source = source;
            // The swap is counted, and the new source is asked to load at once.
            sourceChanges++;
            source.Request();
        }

        public void Request()
        {
            if (source != null) source.Request();
        }

        public ICurrencyWallet Get(int currencyName)
        {
            // Balance queries made before SetSource throw, while Request does nothing and
            // Initialized reads false.
            if (source == null) throw new System.InvalidOperationException("The WalletProvider has no source.");
            return source.Get(currencyName);
        }
    }
}
