using UnityEngine;
using solnerex.core.match;
using solnerex.core.data;
using solnerex.core.data.composition;

/// <summary>
/// This component listens to a EntityComponent, and then puts all of that component's children
/// into a ListCardArea 
/// </summary>
[RequireComponent(typeof(ListCardArea))]
public sealed class ChildrenToListCardArea : VersionedSubscriber<EntityComponent>
{
	private ListCardArea area;

	private void Awake()
	{
		area = GetComponent<ListCardArea>();
	}

	protected override void dirtyUpdate()
	{
		if (area.Cards == null) { area.Cards = new VersionedList<DataComposition>(); }
		// Rebuild from scratch on each update; without clearing, every refresh would append the
		// same children again.
		area.Cards.Clear();
		ReadOnlyVersionedList<EntityComponent> comps = model.Children;
		for(int i = 0; i < comps.Count; ++i ) {
			// Null children are skipped, so the area can hold fewer cards than Children.Count.
			if (comps[i] != null) { area.Cards.Add(comps[i]); }
			else if (Application.isEditor) { Debug.LogError("ChildrenToListCardArea, trying to add null into ListCardArea!"); }
		}
	}
}
