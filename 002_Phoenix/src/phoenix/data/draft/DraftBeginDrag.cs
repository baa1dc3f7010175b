/*
 * Starts a draft card drag: finds the card under the press-down point and reads the DraftCardArea
 * above it to learn which list the drag starts from. It then records that origin, the press and a
 * new stack for the card in the ArchetypeDragState of the given composition. If nothing with an
 * ArchetypeComponent is under the press, the state is left as it was.
 */
using System;
using System.Collections;
using solnerex.core.archetypes;
using solnerex.core.commands;
using solnerex.core.data.composition;
using solnerex.core.events;
using solnerex.core.input;
using phoenix.deckeditor.data;
using phoenix.data.draft.renderer;
using phoenix.deckEditor;
using UnityEngine;

namespace phoenix.data.draft
{
	public class DraftBeginDrag : Command
	{
		public DraftBeginDrag(DataComposition card, Press press)
		{
			if (card == null)
				throw new ArgumentNullException("card");
			if (press == null)
				throw new ArgumentNullException("press");

			this.card = card;
			this.press = press;
		}

		protected override IEnumerator execute()
		{
			var state = card.GetOne<ArchetypeDragState>();
			var cardHit = press.Down.Hit.Value.Transforms.GetComponentInVisualAncestry<SubscriptionProvider>();
			// The hit must carry an ArchetypeComponent; a DraftCardArea must then also be found
			// above the hit, because area is used without a null check.
			if (cardHit != null && cardHit.Data.Has<ArchetypeComponent>())
			{
				var area = press.Down.Hit.Value.Transforms.GetComponentInVisualAncestry<DraftCardArea>();

				ArchetypeDragState.DragStates dragState;
				// Deck maps to DraggingFromDeck, Collection to DraggingFromAvailable and Sideboard
				// to DraggingFromSideboard. Any other source logs an error and starts the drag as
				// Off, which end-of-drag handling treats as no move.
				switch (area.Area)
				{
					case ArchetypeSourceData.Sources.Deck:
						dragState = ArchetypeDragState.DragStates.DraggingFromDeck;
						break;
					case ArchetypeSourceData.Sources.Collection:
						dragState = ArchetypeDragState.DragStates.DraggingFromAvailable;
						break;
					case ArchetypeSourceData.Sources.Sideboard:
						dragState = ArchetypeDragState.DragStates.DraggingFromSideboard;
						break;
					default:
						dragState = ArchetypeDragState.DragStates.Off;
						Debug.LogError("No switch for Source " + area.Area);
						break;
				}

				// A fresh stack is built from the hit card's PhoenixCardArchetype and composed
				// with Draft source data before StartDrag stores it as the dragged card.
				var stack = new ArchetypeStack(cardHit.Data.GetOne<PhoenixCardArchetype>());
				new DataComposition(stack, new ArchetypeSourceData(ArchetypeSourceData.Sources.Draft));

				state.StartDrag(dragState, press, stack);
			}
			yield break;
		}

		private readonly DataComposition card;
		private readonly Press press;
	}
}
