namespace phoenix.commerce.external
{
	/// <summary>
	/// App error codes for commerce clients
	/// If getting blocked online, please add an entry here to
	/// uniquely identify the failure.
	/// </summary>
	internal class ExternalCommerceErrors
	{
		/// <summary>
		/// Throw when a product does not have identifier for the platform that we are trying to load or purchase
		/// </summary>
		public const int PRODUCT_NOT_IDENTIFIED = 165080;

		/// <summary>
		/// Throw when in app billing is not supported. Ex. device doesn't have google IAB installed
		/// </summary>
		public const int BILLING_NOT_SUPPORTED = 165081;

		/// <summary>
		/// Throw when we fail during verification. There are more detailing failures that will be checked, this is a catch all solution.
		/// </summary>
		public const int VERIFICATION_FAILED = 165082;

		/// <summary>
		/// Throw when we fail to request skuDetails from store
		/// </summary>
		public const int COULD_NOT_LOAD_PRODUCTS = 165083;

		/// <summary>
		/// Throw when purchase is not authorized.
		/// Ex. user has purchase limit in their gamer vault and reached that limit
		/// </summary>
		public const int STEAM_TRANSACTION_NOT_AUTHORIZED = 165084;

		/// <summary>
		/// Throw when a purchase fails. Catch all solution if no more details are known or explicited.
		/// </summary>
		public const int PURCHASE_FAILED = 165085;

		/// <summary>
		/// Throw when a purchase is canceled. 
		/// </summary>
		public const int PURCHASE_CANCELED = 165086;
	}
}
