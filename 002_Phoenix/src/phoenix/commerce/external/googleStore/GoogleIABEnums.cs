namespace phoenix.commerce.external.googleStore
{
	/// <summary>
	/// Each enum lists Unknown first, so it has value 0 and any default or unset field reads as
	/// Unknown. Values are implicit ordinals: inserting a member renumbers the ones after it, which
	/// changes any integers already stored or compared.
	/// </summary>
	public class GoogleIABEnums
	{
		/// <summary>
		/// response codes for BillingSupported
		/// </summary>
		public enum BillingSupported
		{
			/// <summary>
			/// The BillingResponseCodes.BILLING_UNAVAILABLE code throws an exception but we were seeing it at the initial stage and not on purchase.
			/// Treaing it as if billing is supported assuming that it has been checked that billing is unavailable because User is disabling the feature explicitly or we are on emulator
			/// </summary>
			Unknown,

			/// <summary>
			/// Billing is enabled
			/// </summary>
			Enabled,

			/// <summary>
			/// Billing is not enabled. In-App-Billing app is not installed or no suitable service.
			/// </summary>
			NotEnabled
		}

		/// <summary>
		/// response codes for retrieving product information
		/// </summary>
		public enum InventoryStatus
		{
			/// <summary>
			/// Request to load inventory did not return any status.
			/// </summary>
			Unknown,

			/// <summary>
			/// inventory response was successfully proceessed
			/// </summary>
			Succeeded,

			/// <summary>
			/// inventory response resulted in a failure or was not processed correctly. Check console log for more details.
			/// </summary>
			Failed
		}

		/// <summary>
		/// response codes for purchase product
		/// </summary>
		public enum PurchaseState
		{
			/// <summary>
			/// Request to purchase did not return any status.
			/// </summary>
			Unknown,

			/// <summary>
			/// purchase response was successfully proceessed
			/// </summary>
			Succeeded,

			/// <summary>
			/// purchase response resulted in failure or was not processed correctly. Check console log for more details.
			/// </summary>
			Failed,

			/// <summary>
			/// purchase was canceled
			/// </summary>
			Canceled
		}

		/// <summary>
		/// Product consume validation status
		/// </summary>
		public enum ValidationState
		{
			/// <summary>
			/// Validation request did not return any status or was not returned at all.
			/// </summary>
			Unknown,

			/// <summary>
			/// Validation was successful.
			/// </summary>
			Successful,

			/// <summary>
			/// Unable to perform validation. Already fulfilled.
			/// </summary>
			AlreadyFufilled,

			/// <summary>
			/// product is not valid or does not match transaction.
			/// </summary>
			Invalid,

			/// <summary>
			/// unable to perform validation. Check console log for more details.
			/// </summary>
			ValidationError
		}
	}
}
