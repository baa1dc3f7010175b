using solnerex.core.data.composition;

namespace solnerex.core.data
{
    /// The composition picked among several (a node, a totem, a friend); null while none is.
    public class SelectedData : SelectedData<DataComposition>
    {
        public SelectedData(DataComposition selected = null) : base(selected)
        {
        }
    }
}
