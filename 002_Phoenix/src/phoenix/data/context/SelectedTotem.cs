using solnerex.core.archetypes;
using solnerex.core.data.composition;

namespace phoenix.data.context
{
    /// The totem picked in the totem select context.
    internal class SelectedTotem : DataComponent
    {
        /// <summary>
        /// Holds the default ArchetypeID until something assigns a pick.
        /// </summary>
        public ArchetypeID Totem;
    }
}
