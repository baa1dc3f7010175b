/*
 * Raises a bool event carrying whether the subscribed filter is active, each time dirtyUpdate
 * runs.
 */
using deckeditor.data;
using UnityEngine;

namespace phoenix.DeckEditor.composition.renderer.filterState
{
	public abstract class EventsForFilterState<T> : VersionedSubscriber<T>
	where T : DeckEditFilterData
	{
		[SerializeField]
		UnityEventBool onFilteringActiveStateChange;

		protected override void dirtyUpdate()
		{
			onFilteringActiveStateChange.Invoke(model.FilteringActive);
		}
	}
}
