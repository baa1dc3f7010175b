/*
 * Copies the subscribed lookup's DataList into the required sibling ListCardArea each time the
 * model changes.
 */
using phoenix.data.basic;
using solnerex.core;
using UnityEngine;

namespace phoenix.DeckEditor.composition.renderer
{
	[RequireComponent(typeof(ListCardArea))]
	sealed class ListCardSubscriber : Subscriber<DataListLookup>
	{
		protected override void modelChanged()
		{
			base.modelChanged();
			GetComponent<ListCardArea>().Cards = model.DataList;
		}
	}
}
