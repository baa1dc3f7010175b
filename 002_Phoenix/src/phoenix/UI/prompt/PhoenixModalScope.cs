namespace phoenix.UI.prompt
{
    /// <summary>Where a modal prompt shows, from the widest scope to the narrowest; each prompter handles the scopes it lists.</summary>
    public enum PhoenixModalScope
    {
        Application,
        /// <summary>
        /// MOTDPrompter handles only this scope.
        /// </summary>
        LoggedInSession,
        SceneContent,
        Playmat
    }
}
