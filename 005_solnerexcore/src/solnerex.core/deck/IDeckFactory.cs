namespace solnerex.core.deck
{
    /// Builds the game's data composition of a deck; returns the composition's deck component.
    public interface IDeckFactory
    {
        DeckComponent Create(SerializableDeck deck);
    }
}
