namespace solnerex.core.archetypes
{
    /// Where the Archetypes come from; updated each frame by the provider.
    public interface IArchetypesSource
    {
        void Update();
    }
}
