namespace solnerex.core.archetypes
{
    /// Where the Archetypes come from; updated each frame by the provider.
    public interface IArchetypesSource
    {
        void Update();

        /// An archetype built from its attributes as the source builds those it loads (one that exists only in a choice).
        ArchetypeComponent Create(ArchetypeID archetypeID, attributes.MutableAttributes attributes);
    }
}
