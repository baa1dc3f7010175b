/*
 * Keeps the versioned list of card compositions offered as available items. Its reported version
 * adds the list's version to its own, and Refresh bumps its own part.
 */
using solnerex.core.data.composition;

namespace phoenix.CardView {
    public class AvailableItemsData : VersionedDataComponent 
        {
        public AvailableItemsData() {
            Items = new VersionedList<DataComposition>();
        }

        public override ulong Version {
            get {
                return base.Version + Items.Version;
            }
        }


		public void Refresh()
		{
			markDirty();
		}

		public readonly VersionedList<solnerex.core.data.composition.DataComposition> Items;
    }
}
