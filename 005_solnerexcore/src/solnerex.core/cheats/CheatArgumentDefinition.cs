namespace solnerex.core.cheats
{
    /// An argument a cheat takes, by name.
    public class CheatArgumentDefinition
    {
        public CheatArgumentDefinition(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }
}
