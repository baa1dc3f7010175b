/*
 * Keeps a registry of local notification definitions and schedules or cancels each one on the
 * platform notification manager as its conditions change. Initialize must run first. It wires up
 * the manager outside the editor, clears all pending notifications, marks the provider initialized
 * and evaluates each definition registered so far; before that, CheckNotificationForScheduling
 * does nothing. scheduledNotifications tracks which IDs count as scheduled, so each is scheduled
 * once and canceled only when needed. Analytics messages are logged when an initialized account is
 * available.
 */
using System;
using System.Collections.Generic;
using solnerex.core;
using solnerex.core.account;
using solnerex.core.localization;
using solnerex.core.session;
using solnerex.core.pushnotifications.messages;
using UnityEngine;
using UTNotifications;
using Manager = UTNotifications.Manager;

namespace phoenix.notifications
{
	public class PhoenixNotificationProvider : MonoBehaviour
	{
        [SerializeField]
        private bool localNotifications;
        [SerializeField]
        private bool pushNotifications;
        /// <summary>
        /// Dictionary.Add in AddLocalNotificationDefinition throws when a definition reuses an ID.
        /// </summary>
        private readonly Dictionary<NotificationID, ILocalNotificationDefinition> registeredLocalNotifications = new Dictionary<NotificationID, ILocalNotificationDefinition>();
        private readonly HashSet<NotificationID> scheduledNotifications = new HashSet<NotificationID>();

        public bool Initialized
        {
            get;
            private set;
        }

        public void Initialize()
        {
            if (!Application.isEditor)
            {
                Manager notificationManager = Manager.Instance;
                notificationManager.OnSendRegistrationId += sendRegistrationId;
                notificationManager.OnNotificationClicked += clickedNotification;
                notificationManager.SetNotificationsEnabled(localNotifications);
                notificationManager.SetPushNotificationsEnabled(pushNotifications);

                notificationManager.Initialize(false, 0, false);
            }

            // Clearing drops notifications left from earlier runs and empties
            // scheduledNotifications, so each definition whose conditions are met is scheduled
            // afresh below.
            ClearLocalNotifications();

            Initialized = true;

            foreach (KeyValuePair<NotificationID, ILocalNotificationDefinition> defintion in registeredLocalNotifications)
            {
                CheckNotificationForScheduling(defintion.Key);
            }
        }

        private void OnDestroy()
        {
            Manager notificationManager = Manager.Instance;
            notificationManager.OnSendRegistrationId -= sendRegistrationId;
            notificationManager.OnNotificationClicked -= clickedNotification;
        }

        public void AddLocalNotificationDefinition(ILocalNotificationDefinition definition)
        {
            registeredLocalNotifications.Add(definition.ID, definition);

            if (Initialized)
            {
                CheckNotificationForScheduling(definition.ID);
            }
        }

        public void RemoveLocalNotificationDefinition(ILocalNotificationDefinition definition)
        {
            // Canceling before removal leaves no pending notification for a definition that is no
            // longer registered.
            if (scheduledNotifications.Contains(definition.ID))
            {
                CancelLocalNotification(definition.ID);
            }

            registeredLocalNotifications.Remove(definition.ID);
        }

        public void CheckNotificationForScheduling(NotificationID id)
        {
            if (!Initialized)
            {
                return;
            }

            ILocalNotificationDefinition definition;
            if (registeredLocalNotifications.TryGetValue(id, out definition))
            {
                if (definition.ConditionsMet())
                {
                    // HashSet.Add returns false for an ID already recorded, so an already
                    // scheduled definition isn't scheduled again. The ID is recorded even when
                    // scheduleNotification skips the platform call, in the editor or with
                    // notifications disabled.
                    if (scheduledNotifications.Add(id))
                    {
                        scheduleNotification(definition);
                    }
                }
                else if (scheduledNotifications.Contains(definition.ID))
                {
                    CancelLocalNotification(definition.ID);
                }
            }
        }

        private static void scheduleNotification(ILocalNotificationDefinition definition)
        {
            DateTime scheduleTime = definition.LocalScheduleTime;
            if (!Application.isEditor && Manager.Instance.NotificationsEnabled())
            {
                LocalizedString title = definition.NotificationTitle;
                LocalizedString text = definition.NotificationBody;

                // A missing title falls back to the application's product name. The definition ID,
                // cast to int, becomes the platform notification ID that CancelLocalNotification
                // later uses.
                title = title ?? Application.productName;

                Manager.Instance.ScheduleNotification(scheduleTime, title?.DisplayText, text.DisplayText, (int)definition.ID, null, null, -1);

                logToAnalytics("Scheduled", (int)definition.ID);
            }
        }

        public void ClearLocalNotifications()
        {
            if (!Application.isEditor)
            {
                Manager.Instance.CancelAllNotifications();

                logToAnalytics("Canceled", -1);
            }

            scheduledNotifications.Clear();
        }

        public void CancelLocalNotification(NotificationID id)
        {
            if (!Application.isEditor)
            {
                Manager.Instance.CancelNotification((int)id);

                logToAnalytics("Canceled", (int)id);
            }

            // The ID leaves the tracked set even in the editor, where no platform call is made.
            scheduledNotifications.Remove(id);
        }

        private static void logToAnalytics(string result, int id)
        {
            AccountProvider accountProvider;
            // Logging is skipped when no initialized AccountProvider is found.
            if (Finder.TryFind(out accountProvider) && accountProvider.Initialized)
            {
                analytics.AnalyticsManager.LogAnalyticsMessage(new NotificationAnalytics(accountProvider.Account.AccountID, result, id));
            }
        }

        private static void sendRegistrationId(string providerName, string registrationId)
        {
            SessionProvider session = Finder.FindOrThrow<SessionProvider>();
            // The registration ID is sent only when the session is initialized and the ID is
            // non-empty; providerName is not used.
            if (session.Initialized && !string.IsNullOrEmpty(registrationId))
            {
                session.Write(new RegisterDeviceForPushNotifications("GCM", registrationId));
            }
        }

        private static void clickedNotification(ReceivedNotification notification)
        {
            logToAnalytics("Opened", notification.id);
        }
    }
}
