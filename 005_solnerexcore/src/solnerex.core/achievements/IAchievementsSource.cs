namespace solnerex.core.achievements
{
    /// Where the Achievements and their statuses come from; updated each frame by the provider.
    public interface IAchievementsSource
    {
        void Update();

        /// Asks for the achievements and statuses again.
        void Request();
    }
}
