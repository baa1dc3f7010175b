using System.Collections.Generic;
using solnerex.core.attributes;
using solnerex.core.tips.network.jsonTypes;

namespace solnerex.core.tips.data
{
    /// The game's reading of a tip's attribute predicate: whether any of the attributes holds it.
    public interface ITipAttributeComparer
    {
        bool Compare(IEnumerable<IAttribute> attributes, AttributePredicate predicate);
    }
}
