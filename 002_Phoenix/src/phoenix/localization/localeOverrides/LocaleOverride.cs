/*
 * Serializable pairing of a locale and a UnityEvent, set up in the inspector; the locale-override
 * components invoke the event when the saved locale matches.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

namespace phoenix.localization.localeOverrides {
    [Serializable]
    class LocaleOverride {
        [SerializeField]
        TextLocalization.Locale overrideOption;
        [SerializeField]
        UnityEvent overrideEvent;

        public TextLocalization.Locale OverrideOption {
            get { return overrideOption; }
        }

        public UnityEvent OverrideEvent {
            get { return overrideEvent; }
        }
    }
}
