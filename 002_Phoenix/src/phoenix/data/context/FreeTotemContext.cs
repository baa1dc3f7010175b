/*
 * Context data listing the totem archetype IDs offered as free choices.
 */
using System.Collections.Generic;
using solnerex.core.archetypes;
using solnerex.core.data.composition;

namespace phoenix.data.context
{
    internal class FreeTotemContext : DataComponent
    {
        public List<ArchetypeID> Choices;
    }
}
