/*
 * Checks on every update whether a product's buy control should be usable. For in-game currency,
 * it sets the Selectable's interactable from the wallet balance against the price, the feature's
 * Bulwarked flag and any purchase cap. For real currency, it leaves interactable alone and
 * computes isValid instead, which Validate returns. Lacking funds, isValid falls back to the
 * external product suggestion's own check.
 */
using UnityEngine;
using solnerex.core;
using solnerex.core.switchboard;
using solnerex.core.commerce;
using solnerex.core.collection;
using solnerex.core.ui;
using phoenix.commerce.external;

namespace phoenix.commerce.renderers
{
	[RequireComponent(typeof(UnityEngine.UI.Selectable))]
	public class PriceInteractable : Subscriber<ProductData>, ISelectableValidator
	{
		[SerializeField] private CurrencyTypes currencyType = CurrencyTypes.PhoenixBux;

		private FeatureBehaviour featureBehaviour;
		private UnityEngine.UI.Selectable selectable;
		private Collection collection;
		private WalletProvider walletProvider;
		/// <summary>
		/// Only the real-currency branch sets this, so for other currencies it stays false.
		/// </summary>
		private bool isValid;
		private GoToExternalProductSuggestion productSuggestion;

		protected override void start()
		{
			base.start();
			collection = Finder.FindOrThrow<Collection>();
			walletProvider = WalletProvider.Find();
			selectable = GetComponent<UnityEngine.UI.Selectable>();
			featureBehaviour = GetComponent<FeatureBehaviour>();
			productSuggestion = Finder.FindOrThrow<GoToExternalProductSuggestion>();
		}

		protected override void update()
		{
			base.update();
			
			if( currencyType != CurrencyTypes.RealCurrency )
			{
				var overPurchase = false;
				// A cap of zero means unlimited purchases. With a cap of 1 and one copy owned, the
				// purchase counts as over the cap. An uninitialized collection never counts as
				// over the cap.
				if( model.MaximumNumberOfPurchases != 0 )
				{
					overPurchase = collection.Initialized && ( collection.GetTotalCount( model.ArchetypeID ) >= model.MaximumNumberOfPurchases );
				}
				selectable.interactable = walletProvider.Initialized && walletProvider.Get((int)currencyType).GetValue() >= model.Amount( currencyType ) && ( featureBehaviour == null || featureBehaviour.Bulwarked == false ) && overPurchase == false;
			}
			else
			{
				// Looked up again here in case it was still null after start.
				if( productSuggestion == null ) {
					productSuggestion = Finder.FindOrThrow<GoToExternalProductSuggestion>();
				}
				isValid = walletProvider.Initialized && walletProvider.Get( (int)currencyType ).GetValue() >= model.Amount( currencyType );
				if( !isValid && productSuggestion != null ) {
					isValid = productSuggestion.CheckIsValid();
				}
			}
		}
		
		bool ISelectableValidator.Validate()
		{
			return isValid;
		}
	}
}
