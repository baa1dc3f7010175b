// Stand-in for UTNotifications' Manager: no device to notify; it keeps the local notifications scheduled (until they are
// cancelled) and the settings it is given. A test plays the device: RegisterDevice hands the game a push registration
// id, Click opens a notification.
using System;
using System.Collections.Generic;

namespace UTNotifications
{
    public class Manager
    {
        public delegate void OnSendRegistrationIdHandler(string providerName, string registrationId);
        public delegate void OnNotificationClickedHandler(ReceivedNotification notification);

        public class Scheduled
        {
            public DateTime Time;
            public string Title;
            public string Text;
            public int ID;
        }

        static Manager instance;

        public static Manager Instance { get { return instance ?? (instance = new Manager()); } }

        /// Forgets everything, as a fresh install would.
        public static void Reset() { instance = null; }

        public event OnSendRegistrationIdHandler OnSendRegistrationId;
        public event OnNotificationClickedHandler OnNotificationClicked;

        public readonly Dictionary<int, Scheduled> ScheduledNotifications = new Dictionary<int, Scheduled>();
        public bool Initialized { get; private set; }
        public bool PushNotificationsEnabled { get; private set; }
        bool notificationsEnabled = true;

        /// <summary>
        /// Ignores its arguments and only marks the manager initialized, where the library's
        /// Manager sets up the device's notification services.
        /// </summary>
        public bool Initialize(bool willHandleReceivedNotifications, int startId = 0, bool incrementalId = false)
        {
            Initialized = true;
            return true;
        }

        public void SetNotificationsEnabled(bool enabled) { notificationsEnabled = enabled; }

        public bool NotificationsEnabled() { return notificationsEnabled; }

        public void SetPushNotificationsEnabled(bool enabled) { PushNotificationsEnabled = enabled; }

        /// <summary>
        /// Only records the notification under its id, so a repeated id replaces the entry;
        /// userData, profile and badge are dropped, and nothing is shown at the trigger time as a
        /// device would show it.
        /// </summary>
        public void ScheduleNotification(DateTime triggerDateTime, string title, string text, int id, IDictionary<string, string> userData = null, string notificationProfile = null, int badgeNumber = -1)
        {
            ScheduledNotifications[id] = new Scheduled { Time = triggerDateTime, Title = title, Text = text, ID = id };
        }

        public void CancelNotification(int id) { ScheduledNotifications.Remove(id); }

        public void CancelAllNotifications() { ScheduledNotifications.Clear(); }

        public void RegisterDevice(string providerName, string registrationId)
        {
            if (PushNotificationsEnabled && OnSendRegistrationId != null) OnSendRegistrationId(providerName, registrationId);
        }

        public void Click(int id)
        {
            if (OnNotificationClicked != null) OnNotificationClicked(new ReceivedNotification { id = id });
        }
    }

    public class ReceivedNotification
    {
        public int id;
    }
}
