
/*
 * Shows how many cards are in one pile of the subscribed DraftData as localized text, refreshed
 * when the versioned model reports a change.
 */
using phoenix.data.draft;
using phoenix.enums;


using UnityEngine;

namespace phoenix.data.draft.renderer
{
	[RequireComponent(typeof(FreeTypePluginTextArea))]
	public sealed class DraftAreaCountRenderer : VersionedSubscriber<DraftData>
	{
		[SerializeField]
		private ArchetypeSourceData.Sources Area; // The pile we want to display in the UI.

		private FreeTypePluginTextArea label;

		private void Awake()
		{
			label = GetComponent<FreeTypePluginTextArea>();
		}

		protected override void dirtyUpdate()
		{
			// The pile's item count is passed as the argument of the localized
			// "deckbuilder.ui.totalcards" string.
			label.Text = L.LT("deckbuilder.ui.totalcards", Model.GetItems(Area).Count);
		}
	}
}
