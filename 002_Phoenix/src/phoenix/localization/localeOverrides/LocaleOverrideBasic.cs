/*
 * On Start, reads the saved locale from preferences and invokes the event of the first override
 * matching it; later matches are ignored, and nothing fires when none matches.
 */
using UnityEngine;
using UnityEngine.Events;

namespace phoenix.localization.localeOverrides {
    class LocaleOverrideBasic : MonoBehaviour {
        [SerializeField]
        LocaleOverride[] overrides;

        void Start() {
            TextLocalization.Locale currentLocale = preferences.Prefs.Instance.SavedLocale;

            foreach (var LocaleOverride in overrides) {
                if (LocaleOverride.OverrideOption == currentLocale) {
                    LocaleOverride.OverrideEvent.Invoke();
                    return;
                }
            }
        }
    }
}
