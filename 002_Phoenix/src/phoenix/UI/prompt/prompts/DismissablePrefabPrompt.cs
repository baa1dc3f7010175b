/*
 * Prefab prompt that is closed by Dismiss, which marks it resolved without a result.
 */
using solnerex.core.data.composition;

namespace phoenix.UI.prompt.prompts
{
	public class DismissablePrefabPrompt : PrefabPrompt, solnerex.core.ui.prompt.prompts.IDismissablePrompt
	{
		public DismissablePrefabPrompt(string prefabTag, DataComposition promptData = null) : base(prefabTag, promptData)
		{
		}

		public void Dismiss()
		{
			this.Resolved = true;
		}
	}
}
