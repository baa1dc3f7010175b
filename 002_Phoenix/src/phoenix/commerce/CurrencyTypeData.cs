/*
 * Versioned data component that holds one currency type. The setter calls markDirty on every
 * assignment, even when the new value equals the old one.
 */
using solnerex.core.data.composition;

namespace phoenix.commerce
{
	public class CurrencyTypeData : VersionedDataComponent
	{
		private CurrencyTypes currencyType;

		public CurrencyTypeData(CurrencyTypes type)
		{
			currencyType = type;
		}

		public CurrencyTypes CurrencyType
		{
			get { return currencyType; }
			set
			{
				currencyType = value;
				markDirty();
			}
		}

		public override string ToString()
		{
			return base.ToString() + ": " + currencyType;
		}
	}
}
