/*
 * Works out whether the device is a tablet or a phone from its diagonal screen size, caches the
 * answer, and maps it to a name from the platforms table.
 */
using solnerex.core.platform;
using solnerex.core.platform.util;
using phoenix.preferences;

namespace phoenix.platform
{
    [PlatformUtil]
    public class PhoenixPlatformUtil : IPlatformUtil {

        public static uint UNINITIALIZED { get { return 0; } }
        public const uint DESKTOP = 1;
        public const uint TABLET = 2;
        public const uint PHONE = 3;

        uint currentPlatform = UNINITIALIZED;

        string[] platforms = { "Uninitialized", "Desktop", "Tablet", "Phone" };

        public string[] Platforms {
            get { return platforms; }
        }

        public const uint DEFAULT = DESKTOP;
        public uint DefaultPlatform {
            get { return DEFAULT; }
        }

        public uint CurrentPlatform {
            get {
                if (currentPlatform == UNINITIALIZED) {
                    // A diagonal over 6.5 counts as a tablet, e.g. 7.9 gives tablet and 6.1 gives
                    // phone.
                    if (PlatformUtil.GetDiagonalScreenSize() > 6.5f) {
                        currentPlatform = TABLET;
                    } else {
                        currentPlatform = PHONE;
                    }
                }

                // When the phone layout preference is off, phone is overwritten with tablet in the
                // cache. Turning the preference back on later does not bring phone back.
                if (currentPlatform == PHONE && !Prefs.Instance.EnablePhoneLayout.Get().Get()) {
                    currentPlatform = TABLET;
                }

                return currentPlatform;
            }
        }

        public string CurrentPlatformAsString {
            get {
                // The uint constants index platforms directly: 2 gives "Tablet" and 3 gives
                // "Phone".
                return Platforms[CurrentPlatform];
            }
        }

        public static bool CurrentPlatformIsMobile {
            get {
                return PlatformUtil.CurrentPlatform == TABLET || PlatformUtil.CurrentPlatform == PHONE;
            }
        }
    }
}
