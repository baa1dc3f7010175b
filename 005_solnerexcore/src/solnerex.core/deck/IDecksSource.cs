namespace solnerex.core.deck
{
    /// Where the Decks come from, and the factory that builds them; updated each frame by the provider.
    public interface IDecksSource
    {
        IDeckFactory Factory { get; }

        void Update();

        /// Asks for the decks again.
        void Request();
    }
}
