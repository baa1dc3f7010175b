/*
 * Supplies a description string from a LocalizableText, returning its display text, or null when
 * no text is set.
 */
using phoenix.data.common;
using solnerex.core.localization;

namespace phoenix.data.basic {
	public class LocalizedDescription : DescriptionLookup {
		private LocalizableText descriptionString;

		public LocalizedDescription( LocalizableText descriptionString ) {
			this.descriptionString = descriptionString;
		}

		protected override string description() {
            return descriptionString != null ? descriptionString.DisplayText : null;
        }

	    public void SetDescription( LocalizableText description ) {
	        descriptionString = description;
	        // Calls markDirty, inherited from DescriptionLookup, right after the text is swapped
	        // so the base lookup knows the value changed.
	        markDirty();
	    }

		public override string ToString() {
			// With no text, prints the ID as "null" and an empty value.
			return string.Format( "{0} - ID: {1}; Value: '{2}'", base.ToString(), (descriptionString == null ? "null" : descriptionString.ID), descriptionString == null ? string.Empty : descriptionString.DisplayText );
		}
		
	}
}
