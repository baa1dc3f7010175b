/*
 * Prefab prompt that ends when Resolve records a typed result.
 */
using solnerex.core.data.composition;
using UnityEngine;

namespace phoenix.UI.prompt.prompts
{
	public class ResolvablePrefabPrompt<TResult> : PrefabPrompt, solnerex.core.ui.prompt.prompts.IResolvablePrompt<TResult>
	{
		public TResult Result { get; private set; }

		public ResolvablePrefabPrompt(string prefabTag, DataComposition promptData = null) : base(prefabTag, promptData)
		{
		}

		public void Resolve(TResult result)
		{
			// The result is stored before Resolved is set, so code that sees Resolved as true
			// reads the final result.
			this.Result = result;
			this.Resolved = true;
		}
	}
}
