using JsonFx.Json;
using solnerex.core.archetypes;
using solnerex.core.attributes;

/// An archetype as the server sends it: its id and attributes.
public class Archetype
{
    [JsonName("archetypeID")]
    public ArchetypeID ArchetypeID;

    [JsonName("attributes")]
    public MutableAttributes Attributes = new MutableAttributes();
}
