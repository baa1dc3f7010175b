/*
 * Data component holding one prompt button's localized label text.
 */
using solnerex.core.data.composition;
using solnerex.core.localization;

namespace phoenix.UI.prompt.data
{
	public class PromptButtonData : DataComponent
	{
		public readonly LocalizedString Text;

		public PromptButtonData(LocalizedString text)
		{
			Text = text;
		}
	}
}
