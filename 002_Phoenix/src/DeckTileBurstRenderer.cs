/*
 * Caches the card's source data and records the highest stack count seen while that source is the
 * deck. The cached count only rises.
 */
using solnerex.core;
using phoenix.data;
using phoenix.deckEditor;

public sealed class DeckTileBurstRenderer : VersionedSubscriber<ArchetypeStack>
{
	private ArchetypeSourceData source;
	private int cachedCount;

	protected override void dataChanged()
	{
		base.dataChanged();

		source = data.GetOne<ArchetypeSourceData>();
	}

	protected override void dirtyUpdate()
	{
		if (model.Count > cachedCount && source.Source == ArchetypeSourceData.Sources.Deck)
		{
			cachedCount = model.Count;
		}
	}
}
