/*
 * Tracks whether the open deck has unsaved changes and copies each assignment onto the
 * EditDeckProvider found at construction.
 */
using solnerex.core;
using solnerex.core.data.composition;
using phoenix.DeckEditor;

namespace deckeditor.data
{
    public class DeckSave : VersionedDataComponent
    {
        private EditDeckProvider editDeckProvider;

        private readonly VersionedProperty<bool> _unsavedChanges;

        public DeckSave()
        {
            _unsavedChanges = new VersionedProperty<bool>(this.markDirty);
            Finder.TryFind(out editDeckProvider);
        }

		public bool UnsavedChanges {
			get { return this._unsavedChanges.Value; }
			set {
				// The setter dereferences the provider looked up in the constructor, so one must
				// exist in the scene by then.
				this.editDeckProvider.UnsavedChanges = value;
				this._unsavedChanges.Value = value;
			}
		}
    }
}
