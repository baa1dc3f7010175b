using phoenix.UI.widgits;

namespace phoenix.data.basic {
	/// A quantity set as it is (a reward's count).
	public class BasicQuantity : QuantityLookup {
		/// <summary>
		/// Set once by the constructor and never changed here.
		/// </summary>
		private int quantity;

		public BasicQuantity( int quantity ) {
			this.quantity = quantity;
		}

		public override int Quantity {
			get { return quantity; }
		}
	}
}
