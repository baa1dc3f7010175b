using System;
using solnerex.core.localization;

namespace phoenix.notifications
{
	/// <summary>
	/// Title and body are fixed at construction. The schedule time is the delay added to the local
	/// clock each time it is read.
	/// </summary>
	public sealed class ConditionalLocalNotificationDefinition : ILocalNotificationDefinition
	{
		private readonly Func<bool> conditionsMet;
		private readonly TimeSpan scheduleDelay;

		public ConditionalLocalNotificationDefinition(NotificationID id, Func<bool> conditionsMet, 
			LocalizedString notificationTitle, LocalizedString notificationBody, TimeSpan scheduleDelay)
		{
			// The title is not checked and may be null; the condition and the body are required.
			if (conditionsMet == null) throw new ArgumentNullException("conditionsMet");
			if (notificationBody == null) throw new ArgumentNullException("notificationBody");

			ID = id;
			this.conditionsMet = conditionsMet;
			NotificationTitle = notificationTitle;
			NotificationBody = notificationBody;
			this.scheduleDelay = scheduleDelay;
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
		public LocalizedString NotificationTitle { get; private set; }

		/// <summary>
		/// Localized string that is the main notification message
		/// </summary>
		public LocalizedString NotificationBody { get; private set; }

		/// <summary>
		/// Time to schedule the local notification on the device
		/// </summary>
		public DateTime LocalScheduleTime
		{
			get
			{
				// Relative to the moment of reading. With a 2 hour delay, reading at 10:00 gives
				// 12:00 and reading at 10:30 gives 12:30.
				return DateTime.Now.Add(scheduleDelay);
			}
		}
	}
}
