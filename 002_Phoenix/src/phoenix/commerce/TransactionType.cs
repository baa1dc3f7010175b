namespace phoenix.commerce
{
	/// The kinds of commerce transaction, each of which runs one at a time (TransactionMutex).
	public enum TransactionType
	{
		/// <summary>
		/// Both opening a pack (OpenProductCommand) and buying products run under this kind.
		/// </summary>
		PurchaseProduct,
		PurchaseArchetype,
		SellArchetype,
		JoinEvent
	}
}
