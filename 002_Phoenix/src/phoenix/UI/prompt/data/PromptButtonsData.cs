/*
 * Data component holding a prompt's ordered button list, copied from the given sequence at
 * construction.
 */
using System.Collections.Generic;

using solnerex.core.data.composition;

namespace phoenix.UI.prompt.data
{
	public class PromptButtonsData : DataComponent
	{
		public readonly List<PromptButtonData> Buttons = new List<PromptButtonData>();

		public PromptButtonsData(IEnumerable<PromptButtonData> buttons)
		{
			Buttons.AddRange(buttons);
		}
	}
}
