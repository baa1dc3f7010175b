using System;
using System.Linq;

namespace solnerex.core.cheats
{
    /// A cheat the player may type: its name, other names, the arguments it takes and its scope ("clientOnly" for one
    /// the client runs alone).
    public class CheatDefinition
    {
        public CheatDefinition(string name, string[] aliases, CheatArgumentDefinition[] arguments, string scope)
        {
            Name = name;
            Aliases = aliases ?? new string[0];
            Arguments = arguments ?? new CheatArgumentDefinition[0];
            Scope = scope;
        }

        public string Name { get; private set; }

        public string[] Aliases { get; private set; }

        public CheatArgumentDefinition[] Arguments { get; private set; }

        public string Scope { get; private set; }

        public bool Answers(string typed)
        {
            return string.Equals(Name, typed, StringComparison.OrdinalIgnoreCase)
                || Aliases.Any(a => string.Equals(a, typed, StringComparison.OrdinalIgnoreCase));
        }
    }
}
