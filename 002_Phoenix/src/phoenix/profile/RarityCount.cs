namespace phoenix.profile
{
    /// How many different cards of a rarity a set has, and how many of them the player owns.
    public class RarityCount
    {
        /// <summary>
        /// Count 3 with Total 10 means 3 of the set's 10 cards are owned.
        /// </summary>
        public int Count;
        public int Total;
    }
}
