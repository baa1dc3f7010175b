/*
 * Decides which zone this drop target stands for from the deck-or-sideboard source currently
 * shown. The viewport target matches the shown source, and the other target is its opposite.
 */
using deckeditor.data;

public class DeckEditDropZone : VersionedSubscriber<DeckAndSideboardCards>
{
	public enum DropZone
	{
		Collection,
		Deck,
		Sideboard,
		None
	}

	public DropZone CurrentZone;

	public bool IsViewportDropzone;

	protected override void dirtyUpdate()
	{
		if (IsViewportDropzone)
		{
			CurrentZone = model.ArchetypeSource == ArchetypeSourceData.Sources.Deck ? DropZone.Deck : DropZone.Sideboard;
		}
		else
		{
			CurrentZone = model.ArchetypeSource == ArchetypeSourceData.Sources.Deck ? DropZone.Sideboard : DropZone.Deck;
		}
	}
}
