/*
 * Marks a product as affordable when any listed currency's wallet balance covers the product's
 * price in that currency, or when real currency is listed.
 */
using System.Linq;
using phoenix.commerce;
using UnityEngine;
using solnerex.core.ui;
using solnerex.core.commerce;

namespace phoenix.data.Shop
{
	public class AffordableValidator : VersionedSubscriber<ProductData>, ISelectableValidator
	{
		[SerializeField, Tooltip("The types of currency to validate against.")]
		CurrencyTypes[] currencies = new CurrencyTypes[] {};

		WalletProvider walletProvider;
		bool affordable;

		/// <summary>
		/// Adds the wallet's version in, so a wallet change also changes this version.
		/// </summary>
		protected override ulong version => base.version + walletProvider.Version;

		protected override void start()
		{
			base.start();
			solnerex.core.Finder.FindOrThrow(out walletProvider);
		}

		protected override void dirtyUpdate()
		{
			// Example: currencies {A} with a balance of 100 and a price of 150 give false; an
			// empty currency list always gives false.
			affordable = currencies.Contains(CurrencyTypes.RealCurrency) || currencies.Any(currency => walletProvider.Get((int)currency).GetValue() >= model.Amount(currency));
		}

		public bool Validate()
		{
			return affordable;
		}
	}
}
