/*
 * Each click swaps the current drop zone between Sideboard and Deck.
 */
using UnityEngine;

public sealed class SideboardToggleButtonDeckEditDropZone : DeckEditDropZone
{
	private void OnClick()
	{
		// Every zone other than Sideboard, not only Deck, switches to Sideboard.
		CurrentZone = ((this.CurrentZone != DeckEditDropZone.DropZone.Sideboard) ? DeckEditDropZone.DropZone.Sideboard : DeckEditDropZone.DropZone.Deck);
	}
}
