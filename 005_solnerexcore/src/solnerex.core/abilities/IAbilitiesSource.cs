namespace solnerex.core.abilities
{
    /// Where the abilities come from; updated each frame by the provider.
    public interface IAbilitiesSource
    {
        void Update();

        /// Asks for the abilities again.
        void Request();
    }
}
