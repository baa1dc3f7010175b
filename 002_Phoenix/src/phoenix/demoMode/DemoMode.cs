/*
 * Global demo-mode flags; the controller map shows unless an advanced campaign context exists and
 * some demo campaign is already completed.
 */
using phoenix.command;

namespace phoenix.demoMode
{
	internal static class DemoMode
	{
		public static bool ShowControllerMap
		{
			get
			{
				bool flag = ContextObjectUtil.HasContextObject("AdvancedCampaignContext");
				return !flag || DemoCampaignUtils.DemoCompletedCampaignIDs.Count == 0;
			}
		}

		public static bool Activated = false;

		public static bool AutoPopRegistration;
	}
}
