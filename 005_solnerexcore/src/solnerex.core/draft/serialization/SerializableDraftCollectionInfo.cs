using System;
using System.Collections.Generic;
using JsonFx.Json;
using solnerex.core.archetypes;

namespace solnerex.core.draft.serialization
{
    /// The cards a player has picked in a draft, in order, each with the pack it came from.
    public class SerializableDraftCollectionInfo
    {
        [JsonName("previousPicks")]
        public List<Tuple<ArchetypeID, int>> PreviousPicks = new List<Tuple<ArchetypeID, int>>();
    }
}
