using System.Collections.Generic;
using solnerex.core.archetypes;

namespace phoenix.data.deck.validation
{
    /// One rule of a deck or pile: checks the card counts, adding an error for each breach.
    public interface IDeckRule
    {
        bool Validate(IDictionary<ArchetypeID, int> counts, List<ValidationError> failures);
    }
}
