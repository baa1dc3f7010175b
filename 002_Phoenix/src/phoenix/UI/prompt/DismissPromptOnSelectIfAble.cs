/*
 * Dismisses the prompter's current prompt from a UI event, but only when a prompt is showing and
 * it implements IDismissablePrompt; otherwise the call does nothing.
 */
using phoenix.UI.prompt;
using UnityEngine;

namespace phoenix.UI.prompt
{
	public class DismissPromptOnSelectIfAble : MonoBehaviour
	{
		[SerializeField]
		private GenericPrompter prompter;

		public void Event_Dismiss()
		{
			if (this.prompter.IsPrompting)
			{
				solnerex.core.ui.prompt.prompts.IDismissablePrompt dismissablePrompt = this.prompter.CurrentPrompt as solnerex.core.ui.prompt.prompts.IDismissablePrompt;

				if (dismissablePrompt != null)
				{
					dismissablePrompt.Dismiss();
				}
			}
		}
	}
}
