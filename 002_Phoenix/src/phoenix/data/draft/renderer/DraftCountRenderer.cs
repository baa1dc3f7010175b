/*
 * Shows how many copies of its archetype are in the draft area named by the nearest DraftCardArea
 * above it, using the DraftModeProvider's count and refreshing whenever its model changes.
 */
using solnerex.core;
using solnerex.core.Extensions;
using solnerex.core.archetypes;
using UnityEngine;

namespace phoenix.data.draft.renderer
{
	[RequireComponent(typeof(FreeTypePluginTextArea))]
	public class DraftCountRenderer : Subscriber<ArchetypeComponent>
	{
		private DraftModeProvider draftProvider;
		private FreeTypePluginTextArea text;

		public DraftCountRenderer()
		{
		}

		private void Awake()
		{
			// The provider and text area are looked up once in Awake and reused on every model
			// change.
			Finder.TryFind(out draftProvider);
			text = GetComponent<FreeTypePluginTextArea>();
		}

		protected override void modelChanged()
		{
			var area = transform.GetComponentInVisualAncestry<DraftCardArea>();
			text.Text = draftProvider.GetCount(Model.ArchetypeID, area.Area).ToString();
		}
	}
}
