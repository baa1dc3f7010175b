/*
 * Copies the subscribed NameLookup model's Name into the sibling Text component on each dirty
 * update.
 */
using solnerex.core.data.composition;
using UnityEngine;
using UnityEngine.UI;

namespace phoenix.UI
{
	[RequireComponent(typeof(Text))]
	public sealed class NameLookupText : VersionedSubscriber<NameLookup>
	{
		private Text textComponent;

		protected override void start()
		{
			base.start();
			textComponent = GetComponent<Text>();
		}

		protected override void dirtyUpdate()
		{
			textComponent.text = base.model.Name;
		}
	}
}
