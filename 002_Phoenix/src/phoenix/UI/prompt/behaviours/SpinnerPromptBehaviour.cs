/*
 * On initialization, tells the onTextShown event whether the spinner prompt has any title or
 * message text to display, so listeners can show or hide the text area.
 */
using solnerex.core.ui.prompt.behaviours;

using phoenix.data.common;

using UnityEngine;

namespace phoenix.UI.prompt.behaviours
{
	public class SpinnerPromptBehaviour : PromptBehaviour<Spinner>
	{
		[SerializeField]
		UnityEventBool onTextShown;

		override protected void initialize()
		{
			base.initialize();
			bool textExists = (Prompt.ShownTitle != null && !string.IsNullOrEmpty(Prompt.ShownTitle.DisplayText)) || (Prompt.ShownMessage != null && !string.IsNullOrEmpty(Prompt.ShownMessage.DisplayText));
			onTextShown.Invoke(textExists);
		}
	}
}
