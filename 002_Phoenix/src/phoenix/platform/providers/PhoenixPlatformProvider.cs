using solnerex.core.platform.providers;

namespace phoenix.platform.providers
{
    /// The game's provider of the platform (web) account and socket, as the boot scene holds it.
    public class PhoenixPlatformProvider : PlatformProvider
    {
    }
}
