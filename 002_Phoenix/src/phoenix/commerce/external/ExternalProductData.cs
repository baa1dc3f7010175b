/*
 * Immutable description of one external store product: display price, identifier, country and
 * currency codes, currency symbol and a sort key. ExternalProductPrice shows the symbol and price,
 * and ExternalProducts orders products by ProductSortOrder.
 */
using solnerex.core.commands;
using solnerex.core.session;
using solnerex.core.data.composition;
using phoenix.data;
using phoenix.data.basic;
using solnerex.core;
using phoenix.UI.prompt;
using phoenix.analytics;
using phoenix.founderspacks;
using phoenix.UI.globalNav;

namespace phoenix.commerce.external {
	public class ExternalProductData : DataComponent {


		public readonly string Price;
		public readonly string Identifier;
		public readonly string CountryCode;
		public readonly string CurrencyCode;
		public readonly string CurrencySymbol;
        /// <summary>
        /// Ascending sort key; it defaults to 0, so products without one share the same key.
        /// </summary>
        public readonly int ProductSortOrder;

		public ExternalProductData ( string price, string productIdentifier, string countryCode, string currrencyCode, string currencySymbol, int productSortOrder = 0 ) {
			Price = price;
			Identifier = productIdentifier;
			CountryCode = countryCode;
			CurrencyCode = currrencyCode;
			CurrencySymbol = currencySymbol;
            ProductSortOrder = productSortOrder;
		}
	}
}
