/*
 * Drag-state subscriber on a `ScrollArea` object; its update returns early when dragging is Off
 * and does nothing otherwise.
 */
using solnerex.core;
using phoenix.deckeditor.data;
using UnityEngine;

[RequireComponent(typeof(ScrollArea))]
public sealed class ScrollBrake : VersionedSubscriber<ArchetypeDragState>
{
	protected override void start()
	{
		base.start();
	}

	protected override void dirtyUpdate()
	{
		if (Model.State == ArchetypeDragState.DragStates.Off)
		{
			return;
		}
	}

}
