/*
 * Checks the player's balance against a product's real currency cost before buying. If the wallet
 * value covers the cost, a confirm prompt opens. Otherwise the shortfall is logged to analytics
 * and an external product suggestion is shown, which returns to the store in the configured
 * returnState.
 */
using solnerex.core;
using solnerex.core.commerce;
using solnerex.core.ids;
using phoenix;
using phoenix.UI.prompt;
using phoenix.UI.prompt.commands;
using UnityEngine;
using UnityEngine.UI;

namespace phoenix.data.Shop
{
	[RequireComponent(typeof(Button))]
	public class ConfirmPurchaseButton : Subscriber<ProductData>
	{
		[SerializeField]
		private GoToStore.ShopState returnState;

		public void ConfirmCanAfford()
		{
			WalletProvider walletProvider;
			Finder.FindOrThrow(out walletProvider);
			int cost = model.Amount(phoenix.commerce.CurrencyTypes.RealCurrency);
			bool withinUsersBudget = walletProvider.Get(2012906479).GetValue() >= cost;

			if (withinUsersBudget)
			{
				OpenConfirmDialog();
			}
			else
			{
				// Analytics failures are logged and swallowed so the suggestion still appears.
				try
				{
					string log = string.Format("NotEnoughGems:{0}", Model.ArchetypeID);
					analytics.AnalyticsManager.LogSceneChangeMessage(log);
				}
				catch (System.Exception e)
				{
					Debug.LogException(e);
				}

				// The suggestion finder is looked up once and then cached in the field.
				if (productSuggestion == null)
				{
					productSuggestion = Finder.FindOrThrow<phoenix.commerce.external.GoToExternalProductSuggestion>();
				}
				productSuggestion.ShowExternalProductSuggestion(cost, new GoToStore(returnState));
			}
		}

		private phoenix.commerce.external.GoToExternalProductSuggestion productSuggestion;

		public virtual void OpenConfirmDialog()
		{
			StartCoroutine(
				new DisplayPhoenixPrompt(
					PhoenixModalScope.SceneContent,
					new ConfirmPurchasePrompt(data)));
		}
	}
}
