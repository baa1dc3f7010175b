/*
 * Shows the parent event's entry price in the attached Text, or localized free text when the price
 * is zero or below. When the price is in soft currency, it also colours the label by whether the
 * wallet balance covers it. start fetches the label and the wallet provider, which dirtyUpdate and
 * version both use. Adding the wallet's version makes balance changes trigger a redraw.
 */
using solnerex.core;
using phoenix.attributes;
using phoenix.commerce;
using UnityEngine;
using UnityEngine.UI;
using solnerex.core.commerce;

namespace phoenix.data.events.renderer
{
	[RequireComponent(typeof(Text))]
	public sealed class EnterEventsCostRenderer : VersionedSubscriber<EnterEventsData>
	{
		public bool isRealCurrency;
		public Color EnabledLabelColor;
		public Color DisabledLabelColor;

		[SerializeField]
		private bool realCurrency;

		private WalletProvider walletProvider;

		private bool canAffordCost;
		private Text label;

		public int EventCost { get; private set; }
		
		protected override void start()
		{
			label = GetComponent<Text>();
			walletProvider = Finder.FindOrThrow<WalletProvider>();
		}

		protected override void dirtyUpdate()
		{
			var parent = base.GetComponentInParent<EventData>();

			if (parent.Model != null)
			{
				// The serialized private realCurrency chooses which currency prices the event. The
				// public isRealCurrency separately decides whether affordability colouring runs.
				int currencyType = realCurrency ? PhoenixAttributes.RealCurrency.Key : PhoenixAttributes.PhoenixBux.Key;
				EventCost = EventPriceUtil.GetPrice(parent.GameMode, (CurrencyTypes)currencyType);
				label.text = (EventCost > 0) ? EventCost.ToString() : L.LT("event.currency.free");

				if (!isRealCurrency)
				{
					// For example, a balance of 50 against a cost of 60 selects
					// DisabledLabelColor.
					canAffordCost = walletProvider.Get(currencyType).GetValue() >= EventCost;
					SetTextColor(canAffordCost);
				}


			}
		}

		/// <summary>
		/// Fetches the label lazily, so callers can set the colour before start has run.
		/// </summary>
		public void SetTextColor(bool enabled)
		{
			if (label == null)
			{
				label = GetComponent<Text>();
			}

			label.color = enabled ? EnabledLabelColor : DisabledLabelColor;

		}

		protected override ulong version
		{
			get
			{
				return base.version + walletProvider.Version;
			}
		}
	}
}
