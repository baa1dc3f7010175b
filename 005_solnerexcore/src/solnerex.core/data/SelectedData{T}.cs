using solnerex.core.data.composition;

namespace solnerex.core.data
{
    /// A selected value; setting a different one marks the component dirty.
    public class SelectedData<T> : VersionedDataComponent
    {
        T selected;

        public SelectedData(T selected)
        {
            this.selected = selected;
        }

        public T Selected
        {
            get { return selected; }
            set
            {
                if (Equals(selected, value)) return;
                selected = value;
                markDirty();
            }
        }
    }
}
