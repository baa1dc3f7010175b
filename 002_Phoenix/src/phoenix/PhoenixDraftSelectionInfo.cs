/*
 * Adds pack size and pack count to draft selection info, read from the JSON keys packSize and
 * packs.
 */
using solnerex.core.draft.serialization;
using JsonFx.Json;

namespace phoenix
{
	public class PhoenixDraftSelectionInfo : SerializableDraftSelectionInfo
	{
		[JsonName("packSize")]
		public int PackSize;
		[JsonName("packs")]
		public int TotalPacks;
	}
}
