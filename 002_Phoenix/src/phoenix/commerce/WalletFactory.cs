using solnerex.core.commerce;
using solnerex.core.data.composition;
using UnityEngine;

namespace phoenix.commerce
{
    /// <summary>
    /// Specification of an IWalletFactory for Phoenix wallets.
    /// </summary>
    public class WalletFactory : MonoBehaviour, IWalletFactory
    {

        /// <summary>
        /// This is an explicit interface member, reachable only through IWalletFactory. The
        /// DataComposition is built around the wallet but the instance is not kept.
        /// </summary>
        WalletComponent IWalletFactory.Create(IWalletSource source)
        {
            //components
            var wallet = new WalletComponent(source);

            //composition
            new DataComposition(wallet);

            //return
            return wallet;
        }
    }
}
