namespace solnerex.core.platform
{
    /// The project's kinds of platform (desktop, tablet, phone...) and which one the game runs on.
    public interface IPlatformUtil
    {
        string[] Platforms { get; }
        uint DefaultPlatform { get; }
        uint CurrentPlatform { get; }
        string CurrentPlatformAsString { get; }
    }
}
