using solnerex.core.data.composition;

namespace phoenix.data.deckEditor
{
    /// Whether a deck of the deck list is the selected one.
    public class DeckSelectData : VersionedDataComponent
    {
        bool selected;

        public bool Selected
        {
            get { return selected; }
            set
            {
                // Marks dirty only on a real change, so subscribers redraw only when the value
                // changes.
                if (selected != value)
                {
                    selected = value;
                    markDirty();
                }
            }
        }
    }
}
