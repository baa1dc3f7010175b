/*
 * Keeps a UI Text showing the current pack number. It adds the localized set name when the first
 * collection card has a set number that SetFiltersProvider resolves. The text is rebuilt only when
 * the model's Pack differs from the cached value, which starts at -1 so the first update always
 * writes.
 */
using System.Linq;
using phoenix.data.sets;
using UnityEngine;
using UnityEngine.UI;
using solnerex.core.attributes;
using phoenix.attributes;
using phoenix.data.draft;
using phoenix.deckEditor;

namespace phoenix.data.draft.renderer
{
	[RequireComponent(typeof(Text))]
	public sealed class DraftPackLabelRenderer : VersionedSubscriber<DraftData>
	{
		private Text text;

		private SetFiltersProvider sets;

		private int cachedDisplayPackNumber = -1;

		private void Awake()
		{
			text = GetComponent<Text>();
		}

		protected override void start()
		{
			// Throws if no SetFiltersProvider can be found, so one must exist before start.
			sets = solnerex.core.Finder.FindOrThrow<SetFiltersProvider>();
		}

		protected override void dirtyUpdate()
		{
			if (cachedDisplayPackNumber != base.Model.Pack)
			{
				cachedDisplayPackNumber = base.Model.Pack;
				text.text = getLabelText();
			}
		}

		private string getLabelText()
		{
			string result = string.Empty;
			Set packSet = getPackSet();
			if (packSet == null)
			{
				result = L.LT("draft.traditional.pack", new object[] { base.Model.Pack });
			}
			else
			{
				string arg = L.LT(packSet.Name);
				result = L.LT("draft.traditional.packandset", new object[] { base.Model.Pack, arg });
			}
			return result;
		}

		private Set getPackSet()
		{
			Set set = null;
			System.Collections.Generic.IEnumerable<ArchetypeStack> stacks = base.Model.GetStack(ArchetypeSourceData.Sources.Collection).Stacks;
			// An empty offer skips the lookup and yields the pack-only label.
			if (stacks.Any())
			{
				ArchetypeStack archetypeStack = stacks.First();
				int? value = archetypeStack.Archetype.GetAttribute<int?>(PhoenixAttributes.SetNumber).Value;
				if (value.HasValue)
				{
					// The out argument overwrites set, and a null result makes getLabelText fall
					// back to the pack-only text.
					sets.GetSetFromSetNumber(value.Value, out set);
				}
			}
			return set;
		}
	}
}
