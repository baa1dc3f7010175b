using solnerex.core.data.composition;
using solnerex.core.localization;

namespace phoenix.deckeditor.data
{
	/// <summary>
	/// Provides deck editor title.
	/// </summary>
	public class EditorTitle : DataComponent
	{
		/// <summary>
		/// This is a localization key, and each instance gets its own LocalizableText.
		/// </summary>
		public LocalizableText Title = new LocalizableText("deckbuilder.ui.title.edit");
	}
}
