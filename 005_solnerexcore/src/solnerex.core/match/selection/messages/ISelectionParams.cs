using System.Collections.Generic;

namespace solnerex.core.match.selection.messages
{
    /// A selection message's parameters by name (as "AnimationBlocked": the offer waits for the animations).
    public interface ISelectionParams
    {
        Dictionary<string, object> Params { get; }
    }
}
