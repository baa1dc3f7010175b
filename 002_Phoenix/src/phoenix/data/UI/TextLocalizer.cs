using phoenix.preferences;
using UnityEngine;
using UnityEngine.UI;

namespace phoenix.data.UI
{
    /// Shows the localized text of its locale key on its Text, again whenever the key or the locale changes.
    [RequireComponent(typeof(Text))]
    public class TextLocalizer : MonoBehaviour
    {
        public string localeKey;

        string shownKey;
        TextLocalization.Locale? shownLocale;

        private void Update()
        {
            TextLocalization.Locale locale = Prefs.Instance.SavedLocale;
            // Looks up again only when the key or the locale changed since the last lookup.
            if (localeKey == shownKey && shownLocale == locale)
            {
                return;
            }
            shownKey = localeKey;
            shownLocale = locale;
            // An empty or null key shows empty text instead of being looked up.
            GetComponent<Text>().text = string.IsNullOrEmpty(localeKey) ? string.Empty : L.LT(localeKey);
        }
    }
}
