/*
 * Binds the filter-active event to the set filter data.
 */
using deckeditor.data;

namespace phoenix.DeckEditor.composition.renderer.filterState
{
	public class EventsForSetFilterState : EventsForFilterState<SetFilterData>
	{
	}
}
