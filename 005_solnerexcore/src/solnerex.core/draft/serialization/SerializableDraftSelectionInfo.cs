using System.Collections.Generic;
using JsonFx.Json;
using solnerex.core.archetypes;

namespace solnerex.core.draft.serialization
{
    /// The offer a player picks from: its cards and the pack it comes from; a game's own offer is read as the subclass its "type" names.
    [Newtonsoft.Json.JsonConverter(typeof(SubclassReader))]
    public class SerializableDraftSelectionInfo
    {
        [JsonName("choices")]
        public List<ArchetypeID> Choices = new List<ArchetypeID>();

        [JsonName("packNum")]
        public int PackNum;
    }
}
