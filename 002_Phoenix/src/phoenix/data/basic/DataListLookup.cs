/*
 * Takes Version from the subclass's DataList, so the list's own versioning drives change
 * detection.
 */
using solnerex.core.data.composition;

namespace phoenix.data.basic
{
	abstract class DataListLookup : DataComponent, IVersionedModel
	{
		public abstract IVersionedList<DataComposition> DataList { get; }

		public ulong Version
		{
			get { return DataList.Version; }
		}
	}
}
