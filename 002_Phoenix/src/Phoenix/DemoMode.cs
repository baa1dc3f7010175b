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
				return !flag || true;
			}
		}

		public static bool Activated = false;

		public static bool AutoPopRegistration;
	}
}
