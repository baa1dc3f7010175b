/*
 * Binds the filter-active event to the card type filter data.
 */
using deckeditor.data;

namespace phoenix.DeckEditor.composition.renderer.filterState
{
	public class EventsForCardTypeFilterState : EventsForFilterState<TypeFilterData>
	{
	}
}
