namespace phoenix
{
    /// <summary>The game's scenes; each name is the scene's name (PhxScenesUtil adds the platform suffix). NONE when no scene is meant.</summary>
    public enum PhxScenes
    {
        /// <summary>
        /// NONE comes first, so default(PhxScenes) is NONE. Names must match scene names exactly,
        /// as they are both parsed from and printed to them.
        /// </summary>
        NONE,
        Main,
        Login,
        LoginSession,
        Reconnect,
        Curtain,
        Cinematic,
        Landing,
        DemoLanding,
        Playmat,
        Rewards,
        ChestlessRewards,
        QuestProgression,
        AchievementList,
        GameDeckSelect,
        DeckBuilderDeckSelect,
        DeckBuilder,
        Collection,
        CardPreview,
        CardChanges,
        PackOpening,
        Store,
        Profile,
        AvatarChoice,
        TotemSelect,
        Draft,
        SideboardWaitingLobby,
        Events,
        Tournaments,
        League,
        Leaderboards,
        Campaign,
        CampaignSelect,
        CampaignDemo,
        AdvancedCampaign,
        AdvancedCampaignCompletion,
        DemoAdvanceCampaignCompletion,
        Puzzles,

        // the name the campaign's cinematic gives no scene
        Null = NONE
    }
}
