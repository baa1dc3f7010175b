using solnerex.core.account;
using JsonFx.Json;
using phoenix.analytics.messages;
using UnityEngine;

namespace phoenix.notifications
{
	/// <summary>
	/// The analytics data for notifications system, sent when the player has accepted or rejected the notification dialog
	/// This adds to the BaseAnalyticsData those aspects unique to the notification system.
	/// </summary>
	public class NotificationAnalytics : BaseAnalyticsData
	{
		/// <summary>
		/// Player account id
		/// </summary>
		[JsonName("accountID")]
		public readonly AccountID AccountID;

		/// <summary>
		/// Did they accept or reject the dialog
		/// </summary>
		[JsonName("result")]
		public readonly string Result;

		/// <summary>
		/// The notification scheduled
		/// </summary>
		[JsonName("notificationID")]
		public readonly int NotificationID;

		/// <summary>
		/// Device's operating system
		/// </summary>
		[JsonName("deviceOS")]
		public readonly string DeviceOS;

		/// <summary>
		/// notificationID is the plain number, for example 2 for FinishCampaign.
		/// </summary>
		public NotificationAnalytics(AccountID accountID, string result, int notificationID)
		{
			AccountID = accountID;
			Result = result;
			NotificationID = notificationID;
			// The OS is read from the running platform, not passed in, and is sent as the enum's
			// name.
			DeviceOS = EnumUtil.GetName(Application.platform);
		}

		/// <summary>
		/// This data goes to the "notifications" endpoint.
		/// </summary>
		public override string UrlEndPoint
		{
			get { return "notifications"; }
		}
	}
}
