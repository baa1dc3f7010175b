/*
 * Holds a versioned enabled flag for a deck button; it starts true and is tied to markDirty.
 */
using solnerex.core.data.composition;
using phoenix.DeckEditor.dialogs;

namespace phoenix.deckeditor.data {
    public class DeckButtonData : VersionedDataComponent {
        private readonly VersionedProperty<bool> _Enabled;
        
        public DeckButtonData () {
            _Enabled = new VersionedProperty<bool> (this.markDirty, true);
        }
        
        public bool Enabled {
            get { return _Enabled.Value; }
            set { _Enabled.Value = value; }
        }
    }
}
