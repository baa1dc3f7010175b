using System;
using System.Collections.Generic;

namespace solnerex.core.cheats
{
    /// Turns what the player typed into the ids a cheat's arguments take.
    public interface ICheatParser
    {
        string ParseArchetypeIDParam(string input, IEnumerable<Tuple<CheatArgumentDefinition, string>> args);

        solnerex.core.match.GameID GetGameID();
    }
}
