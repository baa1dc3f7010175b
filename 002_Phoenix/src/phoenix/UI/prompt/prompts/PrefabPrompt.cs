/*
 * Base for prompts built from a prefab found by tag. Resolved starts false and is set by derived
 * classes; PromptData may be null when none is passed.
 */
using solnerex.core.data.composition;
using solnerex.core.ui.prompt.prompts;

namespace phoenix.UI.prompt.prompts
{
	public abstract class PrefabPrompt : IPromptWithData, IPrefabPrompt
	{
		public string PrefabLookupTag { get; private set; }
		public bool Resolved { get; protected set; }
        public DataComposition PromptData { get; protected set; }

        protected PrefabPrompt(string prefabTag, DataComposition promptData = null)
		{
			this.PrefabLookupTag = prefabTag;
            this.PromptData = promptData;
		}
	}
}
