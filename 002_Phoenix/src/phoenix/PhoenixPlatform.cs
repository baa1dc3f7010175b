using phoenix.platform;

namespace phoenix
{
    /// The game's platforms by the names the screens switch on: native (desktop), tablet and phone layouts.
    public static class PhoenixPlatform
    {
        /// <summary>
        /// Aliases of PhoenixPlatformUtil's values, so comparing against either name agrees.
        /// </summary>
        public const uint Native = PhoenixPlatformUtil.DESKTOP;
        public const uint Tablet = PhoenixPlatformUtil.TABLET;
        public const uint Phone = PhoenixPlatformUtil.PHONE;
    }
}
