using System;
using solnerex.core.localization;

namespace phoenix.notifications
{
    /// A local notification the game may schedule: when its conditions hold, at its time, with its text.
    public interface ILocalNotificationDefinition
    {
        /// <summary>
        /// Its number is the id of the notification on the device.
        /// </summary>
        NotificationID ID { get; }
        bool ConditionsMet();
        LocalizedString NotificationTitle { get; }
        LocalizedString NotificationBody { get; }
        DateTime LocalScheduleTime { get; }
    }
}
