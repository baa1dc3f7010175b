/*
 * Stores compositions in a VersionedList it owns. The base class takes Version from that list, so
 * changes to the list reach versioned subscribers.
 */
using solnerex.core.data.composition;
using System.Collections.Generic;

namespace phoenix.data.basic
{
	class BasicDataList : DataListLookup
	{
		public BasicDataList()
		{

		}

		public BasicDataList(IEnumerable<DataComposition> initialData)
		{
			list.Set(initialData);
		}

		private readonly VersionedList<DataComposition> list = new VersionedList<DataComposition>();
		public override IVersionedList<DataComposition> DataList
		{
			get { return list; }
		}

		public override string ToString()
		{
			// Appends the list's item count to the base text.
			return string.Format("{0} ({1})", base.ToString(), list == null ? "(null)" : list.Count.ToString());
		}
	}
}
