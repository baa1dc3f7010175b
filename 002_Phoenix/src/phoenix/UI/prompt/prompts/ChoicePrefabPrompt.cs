/*
 * A prefab prompt whose result must come from a given set of choices. The enumerable is stored by
 * reference, so a lazy sequence is re-evaluated each time it is enumerated.
 */
using System.Collections;

using UnityEngine;
using System.Collections.Generic;
using solnerex.core.data.composition;

namespace phoenix.UI.prompt.prompts
{
	public class ChoicePrefabPrompt<TResult> : ResolvablePrefabPrompt<TResult>, solnerex.core.ui.prompt.prompts.IChoicePrompt<TResult>
	{
		public IEnumerable<TResult> ValidChoices { get; private set; }

		public ChoicePrefabPrompt(string prefabTag, IEnumerable<TResult> validChoices, DataComposition promptData = null) : base(prefabTag, promptData)
		{
			this.ValidChoices = validChoices;
		}
	}
}
