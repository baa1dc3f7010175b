/*
 * Ends a draft card drag by copying the drag's origin and card, clearing the drag state, and
 * waiting one frame. It then reads the drop zone from the press's current hit and asks the
 * DraftModeProvider to pick or move the card. Only a drop on the deck or the sideboard can change
 * anything, and only for the four origin and target pairs handled below.
 */
using System.Collections;
using solnerex.core;
using solnerex.core.Extensions;
using solnerex.core.commands;
using solnerex.core.data.composition;
using solnerex.core.events;
using solnerex.core.input;
using phoenix.deckeditor.data;
using UnityEngine;

namespace phoenix.data.draft
{
	public class DraftEndDrag : Command
	{
		public DraftEndDrag(DataComposition card, Press press)
		{
			this.card = card;
			this.press = press;
		}

		protected override IEnumerator execute()
		{
			var provider = Finder.FindOrThrow<DraftModeProvider>();
			var state = card.GetOne<ArchetypeDragState>();
			// Collection is the default target, so a release with no hit or no drop zone falls
			// through the Collection check and does nothing.
			var dropZone = DeckEditDropZone.DropZone.Collection;
			var initialState = state.State;
			var draggingCard = state.DraggingCard;
			state.EndDrag();

			yield return null;

			DeckEditDropZone zone = null;
			if (press.Current.Hit != null)
				zone = GameObjectUtil.GetInterfaceFromSample<DeckEditDropZone>(press.Current);

			if (zone != null)
				dropZone = zone.CurrentZone;

			// A drop into Collection never changes the draft, whatever the origin.
			if (dropZone != DeckEditDropZone.DropZone.Collection)
			{
				if (initialState == ArchetypeDragState.DragStates.DraggingFromAvailable
					&& dropZone == DeckEditDropZone.DropZone.Deck)
				{
					// A card from the available list is picked into the target list, Deck here and
					// Sideboard below.
					provider.SelectItem(draggingCard.Archetype.ArchetypeID, ArchetypeSourceData.Sources.Deck);
				}
				else if (initialState == ArchetypeDragState.DragStates.DraggingFromAvailable
					&& dropZone == DeckEditDropZone.DropZone.Sideboard)
				{
					provider.SelectItem(draggingCard.Archetype.ArchetypeID, ArchetypeSourceData.Sources.Sideboard);
				}
				else if (initialState == ArchetypeDragState.DragStates.DraggingFromSideboard
					&& dropZone == DeckEditDropZone.DropZone.Deck)
				{
					// In both MoveItem calls the first area is the drop target and the second is
					// the origin.
					provider.MoveItem(draggingCard.Archetype.ArchetypeID, ArchetypeSourceData.Sources.Deck, ArchetypeSourceData.Sources.Sideboard);
				}
				else if (initialState == ArchetypeDragState.DragStates.DraggingFromDeck
					&& dropZone == DeckEditDropZone.DropZone.Sideboard)
				{
					provider.MoveItem(draggingCard.Archetype.ArchetypeID, ArchetypeSourceData.Sources.Sideboard, ArchetypeSourceData.Sources.Deck);
				}
			}
			yield break;
		}

		private readonly DataComposition card;
		private readonly Press press;
	}
}
