using solnerex.core.data.composition;

namespace phoenix.match.data
{
    /// Marks a card's composition shown in the reveal dialog: a revealed card, which may not be targeted.
    public class RevealedCardData : DataComponent
    {
    }
}
