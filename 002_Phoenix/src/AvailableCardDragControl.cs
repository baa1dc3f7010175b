/*
 * Drag control for the available-card list, using the shared scroll mirroring.
 */
using solnerex.core;
using phoenix.DeckEditor.composition.components;
using deckeditor.data;

public sealed class AvailableCardDragControl	: DeckEditListDragControl<DeckEditList>
{

}
