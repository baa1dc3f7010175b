/*
 * Checks whether the balance of a currency from the wallet provider covers a cost.
 */
using solnerex.core;
using solnerex.core.archetypes;
using solnerex.core.commerce;
using solnerex.core.session;
using phoenix.commerce.commands;

namespace phoenix.commerce
{
	internal static class CommerceUtils
	{
        public static bool CanAfford(ArchetypeID archetype, int currency, int cost)
        {
			WalletProvider wallets = Finder.FindOrThrow<WalletProvider>();
			// A balance equal to the cost counts as affordable: 50 against 50 returns true.
			return wallets.Get(currency).GetValue() >= cost;
        }
	}
}
