/*
 * Filters cards to an explicit list of archetype IDs. Unlike ArchetypeFilterData, an empty list
 * matches no card, because Contains then returns false.
 */
using solnerex.core.archetypes;
using deckeditor.data;
using phoenix.data;
using solnerex.core.data.composition;

namespace phoenix.DeckEditor.composition.filters
{
	public class ExplicitArchetypeListFilterData : DeckEditFilterData
	{
		public readonly VersionedList<ArchetypeID> SelectedArchetypes;

		/// <summary>
		/// The constructor is protected, so only subclasses create this filter.
		/// </summary>
		protected ExplicitArchetypeListFilterData()
		{
			SelectedArchetypes = new VersionedList<ArchetypeID>();
		}

		public override bool Matches(PhoenixCardArchetype card)
		{
			return SelectedArchetypes.Contains(card.ArchetypeID);
		}

		public override void Reset()
		{
			SelectedArchetypes.Clear();
		}

		public override bool FilteringActive => SelectedArchetypes.Count > 0;
	}
}
