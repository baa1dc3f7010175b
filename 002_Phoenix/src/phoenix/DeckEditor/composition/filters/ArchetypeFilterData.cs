/*
 * Filters cards by a set of selected archetype IDs. An empty selection lets every card through and
 * counts as inactive.
 */
using solnerex.core.archetypes;
using deckeditor.data;
using phoenix.data;
using System.Linq;
using solnerex.core.util;

namespace phoenix.DeckEditor.composition.filters
{
	public class ArchetypeFilterData : DeckEditFilterData
	{
		public readonly VersionedSet<ArchetypeID> SelectedValues;

		public ArchetypeFilterData()
		{
			SelectedValues = new VersionedSet<ArchetypeID>();
		}

		public override bool FilteringActive => SelectedValues.Count > 0;

		public override bool Matches(PhoenixCardArchetype card)
		{
			// Example: with IDs {A, B} selected, a card with ID B matches and a card with ID C
			// does not.
			return SelectedValues.Count == 0 || SelectedValues.Any(a => a.Equals(card.ArchetypeID));
		}

		public override void Reset()
		{
			SelectedValues.Clear();
		}
	}
}
