using System.Collections.Generic;
using solnerex.core.attributes;

namespace solnerex.core.match.selection
{
    /// A choice among cards that exist only in the choice (their attributes), made for an entity of the game.
    public interface IArchetypeCustomChoice : ISingleIntegerChoice
    {
        IList<MutableAttributes> Buttons { get; }

        EntityID SourceEntity { get; }
    }
}
