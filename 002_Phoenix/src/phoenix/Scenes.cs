/*
 * Turns a logical scene name into the scene name that is actually loaded. In demo mode Landing
 * becomes the demo landing scene, and when the current platform value equals 3, a fixed set of
 * scenes gets a "_phone" suffix. Every property below calls ResolveSceneName on each read, so the
 * result follows the current demo and platform state instead of being fixed once. Most properties
 * pass their own name, except Packs and Rewards.
 */
using System.Collections.Generic;
using solnerex.core.platform;
using solnerex.core.platform.util;
using phoenix.demoMode;
namespace phoenix
{
	public static class Scenes
	{
		/// <summary>
		/// Base names that have a "_phone" variant. The lookup is an exact, case-sensitive match,
		/// so "UnopenedPacks" and "Rewards Opening" never get the suffix.
		/// </summary>
		private static readonly HashSet<string> ScenesWithPhoneOverride = new HashSet<string>
		{
			"AchievementList",
			"DeckBuilder",
			"Playmat",
			"PackOpening",
			"Profile",
			"Leaderboards",
			"Draft"
		};
		public static string AchievementList => ResolveSceneName("AchievementList");

		public static string AdvancedCampaign => ResolveSceneName("AdvancedCampaign");

		public static string AdvancedCampaignRewardPreview => ResolveSceneName("AdvancedCampaignRewardPreview");

		public static string AvatarChoice => ResolveSceneName("AvatarChoice");

		public static string CampaignSelect => ResolveSceneName("CampaignSelect");

		public static string CardChanges => ResolveSceneName("CardChanges");

		public static string ChestlessRewards => ResolveSceneName("ChestlessRewards");

		public static string Cinematic => ResolveSceneName("Cinematic");

		public static string Collection => ResolveSceneName("Collection");

		public static string DeckBuilder => ResolveSceneName("DeckBuilder");

		public static string DeckBuilderDeckSelect => ResolveSceneName("DeckBuilderDeckSelect");

		/// <summary>
		/// Resolves to "DemoLanding" unchanged, because it is neither "Landing" nor in the phone
		/// set, so the demo redirect cannot loop.
		/// </summary>
		public static string DemoLanding => ResolveSceneName("DemoLanding");

		public static string Draft => ResolveSceneName("Draft");

		public static string Events => ResolveSceneName("Events");

		public static string GameDeckSelect => ResolveSceneName("GameDeckSelect");

		public static string Landing => ResolveSceneName("Landing");

		public static string Leaderboards => ResolveSceneName("Leaderboards");

		public static string League => ResolveSceneName("League");

		public static string Login => ResolveSceneName("Login");

		public static string LoginSession => ResolveSceneName("LoginSession");

		public static string Main => ResolveSceneName("Main");

		public static string ObserverTransition => ResolveSceneName("ObserverTransition");

		public static string Packs => ResolveSceneName("UnopenedPacks");

		public static string PackOpening => ResolveSceneName("PackOpening");

		public static string Playmat => ResolveSceneName("Playmat");

		public static string Profile => ResolveSceneName("Profile");

		public static string QuestProgression => ResolveSceneName("QuestProgression");

		public static string Reconnect => ResolveSceneName("Reconnect");

		public static string Rewards => ResolveSceneName("Rewards Opening");

		public static string SideboardWaitingLobby => ResolveSceneName("SideboardWaitingLobby");

		public static string Splash => ResolveSceneName("Splash");

		public static string Store => ResolveSceneName("Store");

		public static string TotemPreviewer => ResolveSceneName("TotemPreviewer");

		public static string TotemSelect => ResolveSceneName("TotemSelect");

		public static string Tournaments => ResolveSceneName("Tournaments");

		public static string TutorialIntro => ResolveSceneName("TutorialIntro");

		public static string ResolveSceneName(string baseName)
		{
			// This is checked before the platform rule, so in demo mode Landing always maps to the
			// demo scene. Landing has no phone variant either way.
			if (DemoMode.Activated && baseName == "Landing")
			{
				return DemoLanding;
			}
			// Example: with platform 3, "Draft" yields "Draft_phone", while "Store" stays "Store"
			// because it is not in the set.
			if (PlatformUtil.ProjectPlatform.CurrentPlatform == 3u && ScenesWithPhoneOverride.Contains(baseName))
			{
				return baseName + "_phone";
			}
			// Any other name, including null, comes back unchanged.
			return baseName;
		}
	}
}
