namespace solnerex.core.collection
{
    /// How many copies of one archetype the player owns, tradable and not.
    public struct CardCount
    {
        public int Tradable;
        public int Nontradable;

        public int Total { get { return Tradable + Nontradable; } }

        public int GetCountByTradable(bool tradable)
        {
            return tradable ? Tradable : Nontradable;
        }

        public void SetCountByTradable(bool tradable, int count)
        {
            if (tradable) Tradable = count;
            else Nontradable = count;
        }
    }
}
