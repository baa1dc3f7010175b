namespace phoenix.achievements.messages
{
    /// What an AchievementDelta of a finished game reports.
    public enum AchievementDeltaType
    {
        /// <summary>
        /// Unknown is the default value (0).
        /// </summary>
        Unknown,
        CreateGame,
        QuestCompleted,
        QuestProgressed,
        /// <summary>
        /// The only type AchievementToast acts on.
        /// </summary>
        AchievementComplete,
        WeeklyCardComplete
    }
}
