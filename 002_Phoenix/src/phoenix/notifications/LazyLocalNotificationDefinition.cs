using System;
using solnerex.core.localization;

namespace phoenix.notifications
{
    /// <summary>
    /// Every member except ID calls its delegate on each access, so values reflect state at read
    /// time and may differ between reads.
    /// </summary>
    public sealed class LazyLocalNotificationDefinition : ILocalNotificationDefinition
    {
        private readonly Func<bool> conditionsMet;
        private readonly Func<LocalizedString> notificationTitle;
        private readonly Func<LocalizedString> notificationBody;
        private readonly Func<DateTime> localScheduleTime;

        public LazyLocalNotificationDefinition(NotificationID id, Func<bool> conditionsMet,
            Func<LocalizedString> notificationTitle, Func<LocalizedString> notificationBody, Func<DateTime> localScheduleTime)
        {
            // All four delegates are required, including the title, which the conditional
            // definition does not check.
            if (conditionsMet == null) throw new ArgumentNullException("conditionsMet");
            if (notificationTitle == null) throw new ArgumentNullException("notificationTitle");
            if (notificationBody == null) throw new ArgumentNullException("notificationBody");
            if (localScheduleTime == null) throw new ArgumentNullException("localScheduleTime");

            ID = id;
            this.conditionsMet = conditionsMet;
            this.notificationTitle = notificationTitle;
            this.notificationBody = notificationBody;
            this.localScheduleTime = localScheduleTime;
        }

        /// <summary>
        /// Notification ID to prevent duplicates
        /// </summary>
        public NotificationID ID { get; private set; }

        /// <summary>
        /// Condition(s) that must be met to schedule the notification
        /// </summary>
        public bool ConditionsMet()
        {
            return conditionsMet();
        }

        /// <summary>
        /// Localized string to replace the app name in the notification dialog and notification center
        /// </summary>
        public LocalizedString NotificationTitle
        {
            // Only the delegate is checked for null; whatever it returns is passed on unchecked.
            get { return notificationTitle(); }
        }

        /// <summary>
        /// Localized string that is the main notification message
        /// </summary>
        public LocalizedString NotificationBody
        {
            get { return notificationBody(); }
        }

        /// <summary>
        /// Time to schedule the local notification on the device
        /// </summary>
        public DateTime LocalScheduleTime
        {
            // No delay is added here; the delegate supplies the absolute local time.
            get { return localScheduleTime(); }
        }
    }
}
