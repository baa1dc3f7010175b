using System.Collections.Generic;
using JsonFx.Json;
using solnerex.core.archetypes;

namespace solnerex.core.draft.serialization
{
    /// The offer a player picks from: its cards and the pack it comes from.
    public class SerializableDraftSelectionInfo
    {
        [JsonName("choices")]
        public List<ArchetypeID> Choices = new List<ArchetypeID>();

        [JsonName("packNum")]
        public int PackNum;
    }
}
