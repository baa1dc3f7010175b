/*
 * Data component exposing a totem's archetype ID, read through the attribute given at construction
 * each time TotemID is accessed.
 */
using solnerex.core.archetypes;
using solnerex.core.attributes;
using solnerex.core.data.composition;
using phoenix.attributes;

namespace phoenix.totems
{
    public class TotemData : DataComponent
    {
        public TotemData(IAttribute<ArchetypeID> doodad)
        {
            PlayerDoodadAttribute = doodad;
        }

        public ArchetypeID TotemID {get { return PlayerDoodadAttribute.Value; }}

        private IAttribute<ArchetypeID> PlayerDoodadAttribute;
    }
}
