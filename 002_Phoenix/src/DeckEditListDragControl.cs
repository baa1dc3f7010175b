/*
 * Copies the model's `Scroll` value into the `ScrollArea` on the same object whenever the
 * `DeckEditList` changes. The `ScrollArea` is looked up once in `Awake`.
 */
using solnerex.core;
using UnityEngine;
using deckeditor.data;

[RequireComponent(typeof(ScrollArea))]
public abstract class DeckEditListDragControl<T> : VersionedSubscriber<T>
	where T : DeckEditList
{
	private ScrollArea scrollArea;

	private void Awake()
	{
		scrollArea = GetComponent<ScrollArea>();
	}

	protected override void start()
	{
		base.start();
	}

	protected override void dirtyUpdate()
	{
		scrollArea.Scroll = Model.Scroll;
	}
}
