using System;
using System.Collections.Generic;
using solnerex.core.tips.resolvers;

namespace solnerex.core.tips
{
    /// The game's resolvers of tip events, by event name.
    public interface ITipRegistry
    {
        IDictionary<string, Func<ITipResolver>> Generators { get; }
    }
}
