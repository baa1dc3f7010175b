/*
 * Runs the same first-match locale lookup on each call to Invoke, such as from a button click,
 * instead of at Start, and falls back to the default event when no override matches the saved
 * locale.
 */
using UnityEngine;
using UnityEngine.Events;

namespace phoenix.localization.localeOverrides {
    class LocaleOverrideButtonClick : MonoBehaviour {
        [SerializeField]
        UnityEvent defaultEvent;
        [SerializeField]
        LocaleOverride[] overrides;

        public void Invoke() {
            TextLocalization.Locale currentLocale = preferences.Prefs.Instance.SavedLocale;

            foreach (var LocaleOverride in overrides) {
                if (LocaleOverride.OverrideOption == currentLocale) {
                    LocaleOverride.OverrideEvent.Invoke();
                    return;
                }
            }
            defaultEvent.Invoke();
        }
    }
}
