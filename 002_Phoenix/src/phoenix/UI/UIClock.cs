/*
 * Writes the local time into the sibling Text once the account provider is initialized. A player
 * preference picks the 12- or 24-hour form. The text is rewritten only when the hour, the minute
 * or the preference's version changes, and the cached values record what was last drawn.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using solnerex.core.settings.playerPrefs.definitions;
using phoenix.preferences;
using solnerex.core;
using solnerex.core.account;

namespace phoenix.UI
{
    [RequireComponent(typeof(Text))]
    class UIClock : MonoBehaviour
    {
        // values derived from https://support.office.com/en-us/article/Standard-date-and-time-format-strings-8E10114E-180F-424A-9C0A-4F1A665EC5AB?CorrelationId=83aae371-51eb-4bcb-b0fb-ee19ba91dc41&ui=en-US&rs=en-US&ad=US
        [SerializeField]
        private string timeFormatTwelveHourClock = "h:mm tt";

        [SerializeField]
        private string timeFormatTwentyFourHourClock = "HH:mm";
        /// <summary>
        /// -1 never matches a real hour or minute, so the first initialized frame always writes the
        /// text.
        /// </summary>
        int cachedHour = -1;
        int cachedMinute = -1;

        AccountProvider accountProvider;
        Text text;
        ulong cachedClockPrefVersion;

        void Start()
        {
            Finder.TryFind(out accountProvider);
            text = GetComponent<Text>();
        }

        void Update()
        {
            if (!accountProvider.Initialized)
            {
                return;
            }

            DateTime now = DateTime.Now;
            // Comparing the preference's Version lets a switch between 12- and 24-hour display
            // redraw at once instead of at the next minute change.
            bool clockUpdated = now.Hour != cachedHour || now.Minute != cachedMinute || cachedClockPrefVersion != Prefs.Instance.ShouldUse24HourClock.Version;

            // avoid updating anything if the current time hasn't changed
            if (!clockUpdated)
            {
                return;
            }

            cachedClockPrefVersion = Prefs.Instance.ShouldUse24HourClock.Version;
            bool use24HourClock = Prefs.Instance.ShouldUse24HourClock.Get().Get();

            cachedHour = now.Hour;
            cachedMinute = now.Minute;

            // At 14:05 the default formats give "14:05" or "2:05 PM". The AM/PM designator comes
            // from the current culture.
            text.text = use24HourClock ? now.ToString(timeFormatTwentyFourHourClock) : now.ToString(timeFormatTwelveHourClock);
        }
    }
}
