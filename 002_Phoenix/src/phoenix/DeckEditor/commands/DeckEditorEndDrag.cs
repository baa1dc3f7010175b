/*
 * Ends a deck-editor card drag by recording which list the card came from, clearing the shared
 * drag state, then waiting two frames before sampling what lies under the pointer. The drop zone
 * under the pointer and the drag's origin together pick at most one model change on the
 * DeckEditScene, such as moving the card into or out of the deck or sideboard. Drops back onto the
 * origin list, onto a None zone, or with no scene found change nothing.
 */
using System.Collections;
using solnerex.core;
using solnerex.core.archetypes;
using solnerex.core.commands;
using solnerex.core.data.composition;
using solnerex.core.events;
using solnerex.core.input;
using phoenix.deckeditor.commands;
using phoenix.deckeditor.data;
using UnityEngine;

namespace phoenix.deckeditor.commands
{
	public class DeckEditorEndDrag : Command
	{
		public DeckEditorEndDrag(DataComposition deck, Press press)
		{
			this.deck = deck;
			this.press = press;
		}

		protected override IEnumerator execute()
		{
			// With no drop zone under the pointer the target stays Collection, so a card dragged
			// from the deck and released over empty space is removed from the deck.
			var state = deck.GetOne<ArchetypeDragState>();
			var dropZone = DeckEditDropZone.DropZone.Collection;

			// Origin and card are copied out before EndDrag clears them, because every branch
			// below reads these locals.
			var initialState = state.State;
			var draggingCard = state.DraggingCard;
			state.EndDrag();

			yield return null;
			yield return null;

			// The pointer is sampled again at the press's current position after the frame waits,
			// rather than reusing the press's own hit.
			var newSample = InputUtil.GetSample(press.Current.Position);
			var zone = GameObjectUtil.GetInterfaceFromSample<DeckEditDropZone>(newSample);
			if (zone != null)
				dropZone = zone.CurrentZone;

			var scene = Finder.TryFind<DeckEditScene>();
			if (scene == null)
				yield break;
			if (initialState == ArchetypeDragState.DragStates.DraggingFromDeck
				&& dropZone == DeckEditDropZone.DropZone.Deck)
				yield break;
			if (initialState == ArchetypeDragState.DragStates.DraggingFromAvailable
				&& dropZone == DeckEditDropZone.DropZone.Collection)
				yield break;
			if (dropZone == DeckEditDropZone.DropZone.None)
				yield break;
			// Only origin and target pairs that name a real move reach the model; an Off origin
			// matches no branch and does nothing.
			if (initialState == ArchetypeDragState.DragStates.DraggingFromAvailable
				&& dropZone == DeckEditDropZone.DropZone.Deck)
				scene.Model.MoveToDeck(draggingCard.Archetype.ArchetypeID);
			else if (initialState == ArchetypeDragState.DragStates.DraggingFromSideboard
				&& dropZone == DeckEditDropZone.DropZone.Sideboard)
				yield break;
			else if (initialState == ArchetypeDragState.DragStates.DraggingFromDeck
				&& dropZone == DeckEditDropZone.DropZone.Collection)
				scene.Model.MoveFromDeck(draggingCard.Archetype.ArchetypeID);
			else if (initialState == ArchetypeDragState.DragStates.DraggingFromAvailable
				&& dropZone == DeckEditDropZone.DropZone.Sideboard)
				scene.Model.MoveToSideboard(draggingCard.Archetype.ArchetypeID);
			else if (initialState == ArchetypeDragState.DragStates.DraggingFromSideboard
				&& dropZone == DeckEditDropZone.DropZone.Collection)
				scene.Model.MoveFromSideboard(draggingCard.Archetype.ArchetypeID);
			else if (initialState == ArchetypeDragState.DragStates.DraggingFromSideboard
				&& dropZone == DeckEditDropZone.DropZone.Deck)
			{
				// Sideboard to deck is two model calls: take it out of the sideboard, then add it
				// to the deck.
				scene.Model.MoveFromSideboard(draggingCard.Archetype.ArchetypeID);
				scene.Model.MoveToDeck(draggingCard.Archetype.ArchetypeID);
			}
			else if (initialState == ArchetypeDragState.DragStates.DraggingFromDeck
				&& dropZone == DeckEditDropZone.DropZone.Sideboard)
			{
				// Deck to sideboard mirrors the case above: remove from the deck first, then add
				// to the sideboard.
				scene.Model.MoveFromDeck(draggingCard.Archetype.ArchetypeID);
				scene.Model.MoveToSideboard(draggingCard.Archetype.ArchetypeID);
			}
		}

		private readonly Press press;
		private readonly DataComposition deck;
	}
}
