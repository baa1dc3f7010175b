/*
 * Holds the program's settings as one lazily created object, where each field describes a single
 * setting. The settings come from a bundled config file, from constants, from local player
 * preferences, or from server settings keyed by PhoenixServerSettingKey. Building the object first
 * loads the config text, then creates the config and preference definitions, then registers the
 * hotkey definitions in a keyed dictionary. Last, it derives the starting locale from the language
 * set and the system locale and saves it. Other code reads int and bool server settings by numeric
 * key through the IServerSettingQuerySource interfaces, which map each key back to its definition
 * field.
 */
using InControl;
using JsonFx.Json;
using solnerex.core.audio.settings;
using solnerex.core.settings;
using solnerex.core.settings.config;
using solnerex.core.settings.config.definitions;
using solnerex.core.settings.constant;
using solnerex.core.settings.playerPrefs;
using solnerex.core.settings.playerPrefs.definitions;
using solnerex.core.settings.serverSettings;
using solnerex.core.settings.serverSettings.definitions;
using solnerex.core.wargServer;
using solnerex.core.device;
using solnerex.core.util;
using static TextLocalization;
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using phoenix.localization;

namespace phoenix.preferences
{
	/// <summary>
	/// Sealed, with a private constructor, so the only way to get an instance is through Instance.
	/// It answers bool and int server-setting queries by key and refuses float queries.
	/// </summary>
	public sealed class Prefs : IServerSettingQuerySource<bool>, IServerSettingQuerySource<int>, IServerSettingQuerySource<float>
	{
		/// <summary>
		/// Cached singleton; null until Instance is first read, and null again after Reset.
		/// </summary>
		private static Prefs _instance;

		#region Cfg PlayerPrefs

		/// <summary>
		/// Assigned in the constructor. RememberUser, RememberedUser and RememberedPassword are
		/// scoped by the SettingNamespace value; AutoLoginGuest is created without it.
		/// </summary>
		public readonly BoolPrefDefinition RememberUser;
		public readonly StringPrefDefinition RememberedUser;
		public readonly EncryptedStringPrefDefinition RememberedPassword;
		public readonly BoolPrefDefinition AutoLoginGuest;

		#endregion

		#region Config Setting Definitions

		/// <summary>
		/// The readonly fields in this region are assigned in the constructor, after the config
		/// text is loaded. Those typed as ISettingDefinition are fixed constants there, except
		/// ForceRealExternalProducts, which is a config definition.
		/// </summary>
		public readonly ISettingDefinition<bool> AnalyticsEnabled;
		public readonly StringConfigDefinition AnalyticsURL;
		public readonly ISettingDefinition<bool> DebugAnalytics;
		public readonly ISettingDefinition<bool> EnablePhoneLayout;
		public readonly BoolConfigDefinition NetworkLogging;

		public readonly StringConfigDefinition GatewayHostname;
		public readonly IntConfigDefinition GatewayPort;

		public readonly StringConfigDefinition AutoLoginUsername;
		public readonly StringConfigDefinition AutoLoginPassword;

		public readonly BoolConfigDefinition DemoModeAvailable;
		/// <summary>
		/// Set to the constant Standard in the constructor, so IsSELROVIABuild is false and
		/// IsLocaleSupported takes its Standard branch.
		/// </summary>
		public readonly ISettingDefinition<string> LanguageSet;
		public readonly BoolConfigDefinition ResetCampaignAvailable;

		public readonly StringConfigDefinition PlatformAuthURL;

		public readonly StringConfigDefinition AssetURL;
		public readonly StringConfigDefinition AssetVersionURL;
		public readonly StringConfigDefinition SocialService;

		public readonly StringConfigDefinition HockeyAppID;
		public readonly ISettingDefinition<bool> RequireHockey;

		public readonly BoolConfigDefinition UseSteam;
		public readonly ISettingDefinition<bool> ForceRealExternalProducts;
		public readonly ISettingDefinition<bool> LocaleTest;

		public readonly BoolConfigDefinition SuppressConsole;
		public readonly BoolConfigDefinition AllowDiagnostics;
		public readonly StringConfigDefinition SettingNamespace;

		public readonly ISettingDefinition<string> ReferralURL;
		public readonly BoolConfigDefinition ExposeAudioErrors;

		public readonly ISettingDefinition<bool> SkipOpening;
		public readonly ISettingDefinition<bool> IgnoreSystemMessages;

		#endregion

		#region Server-Modifiable Setting Definitions

		/// <summary>
		/// Field initializers like these run before the constructor body, and so before the config
		/// is loaded there. They can call only static helpers such as generateIntServerDefinition.
		/// </summary>
		public readonly StringPrefDefinition PreferredDeck = StringPrefDefinition.UserPref("preferredDeck", string.Empty);
		public readonly StringPrefDefinition DeckLastUsedTimes = StringPrefDefinition.UserPref("DeckLastUsedTimes", string.Empty);

		// Puzzles
		public readonly IntServerSettingDefinition SelectedCampaignNode = generateIntServerDefinition(PhoenixServerSettingKey.SelectedCampaignNode, -1);

		// Unity Prefs
		public readonly AudioCategoryVolumePrefDefinition MusicVolume = new AudioCategoryVolumePrefDefinition("Music", 0.5f);
		/// <summary>
		/// Each audio category pairs a volume definition with a separate muted flag. Music starts
		/// at 0.5 and Card at 0.75.
		/// </summary>
		public readonly BoolPrefDefinition MusicMuted = new BoolPrefDefinition("MusicMuted", false);

		public readonly AudioCategoryVolumePrefDefinition SFXVolume = new AudioCategoryVolumePrefDefinition("SFX");
		public readonly BoolPrefDefinition SFXMuted = new BoolPrefDefinition("SFXMuted", false);

		public readonly AudioCategoryVolumePrefDefinition AmbienceVolume = new AudioCategoryVolumePrefDefinition("Ambience", 1f);
		public readonly BoolPrefDefinition AmbienceMuted = new BoolPrefDefinition("AmbienceMuted", false);

		public readonly AudioCategoryVolumePrefDefinition CardVolume = new AudioCategoryVolumePrefDefinition("Card", 0.75f);
		public readonly BoolPrefDefinition CardMuted = new BoolPrefDefinition("CardMuted", false);

		public readonly StringPrefDefinition QualityLevel = StringPrefDefinition.SystemPref("qualityLevel", "High");

		// Server-modifiable settings
		public readonly BoolServerSettingDefinition DisableAdvancedDeckBuilder = generateBoolServerDefinition(PhoenixServerSettingKey.DisableAdvancedDeckBuilder, true);
		/// <summary>
		/// GetBoolServerSettingByKey resolves only DisableAdvancedDeckBuilder and these three
		/// settings by key.
		/// </summary>
		public readonly BoolServerSettingDefinition SmartAutoPass = generateBoolServerDefinition(PhoenixServerSettingKey.SmartAutoPass, true);
		public readonly BoolServerSettingDefinition ShouldTargetingArrowSnap = generateBoolServerDefinition(PhoenixServerSettingKey.ShouldTargetingArrowSnap, false);
		public readonly BoolServerSettingDefinition MuteTickle = generateBoolServerDefinition(PhoenixServerSettingKey.MuteTickle, false);

		public readonly BoolPrefDefinition ForceDesktopPlaymatOnPhone = BoolPrefDefinition.SystemPref("ForceDesktopPlaymatOnPhone", false);
		public readonly BoolServerSettingDefinition IsObservable = generateBoolServerDefinition(PhoenixServerSettingKey.IsObservable, true);

		// Observed Quests
		public readonly StringPrefDefinition ObservedQuests = StringPrefDefinition.UserPref("questsObserved", string.Empty);

		// pvp queue
		public readonly IntServerSettingDefinition ChosenPVPQueue = generateIntServerDefinition(PhoenixServerSettingKey.ChosenPVPQueue, 0);

		// For server-modifiable demo opening behavior
		public readonly WargTimePrefDefinition LastViewedOpening = WargTimePrefDefinition.SystemPref("LastViewedOpening", WargTime.FromMilliseconds(0L));

		public readonly BoolPrefDefinition DisableHotKeys = BoolPrefDefinition.UserPref("disableHotKeys", false);
		public readonly BoolPrefDefinition EnableGamepadSupport = BoolPrefDefinition.SystemPref("enableGamepadSupport", true);

		public readonly StringPrefDefinition SeenCampaignUnlocks = StringPrefDefinition.UserPref("seenCampaignUnlocks", string.Empty);
		public readonly BoolServerSettingDefinition HasSeenLandingAutoTransition = generateBoolServerDefinition(PhoenixServerSettingKey.HasSeenLandingAutoTransition, true);

		/// <summary>
		/// Each emote index defaults to 1 and is resolved by key in GetIntServerSettingByKey.
		/// </summary>
		public readonly IntServerSettingDefinition WellPlayedEmoteIndex = generateIntServerDefinition(PhoenixServerSettingKey.EmoteIndex_WellPlayed, 1);
		public readonly IntServerSettingDefinition GreetEmoteIndex = generateIntServerDefinition(PhoenixServerSettingKey.EmoteIndex_Greet, 1);
		public readonly IntServerSettingDefinition ThanksEmoteIndex = generateIntServerDefinition(PhoenixServerSettingKey.EmoteIndex_Thanks, 1);
		public readonly IntServerSettingDefinition TauntEmoteIndex = generateIntServerDefinition(PhoenixServerSettingKey.EmoteIndex_Taunt, 1);
		public readonly IntServerSettingDefinition OopsEmoteIndex = generateIntServerDefinition(PhoenixServerSettingKey.EmoteIndex_Oops, 1);
		public readonly IntServerSettingDefinition CurseEmoteIndex = generateIntServerDefinition(PhoenixServerSettingKey.EmoteIndex_Curse, 1);
		public readonly IntServerSettingDefinition HmmEmoteIndex = generateIntServerDefinition(PhoenixServerSettingKey.EmoteIndex_Hmm, 1);

		public readonly BoolPrefDefinition ShowControllerLayoutOnLogin = new BoolPrefDefinition("showControllerLayoutOnLogin", true, true);

		#endregion

		#region Legacy-Fulfillment Preferences

		/// <summary>
		/// MasterDraftRankAtMatchStart and MasterConstructedRankAtMatchStart default to -1; the
		/// other counters in this region default to 0.
		/// </summary>
		public readonly IntPrefDefinition SignificantEventCount = new IntPrefDefinition("significantEventCount", true, 0);
		public readonly IntPrefDefinition LastSelectedCollectionStatusTab = new IntPrefDefinition("lastProfilePercentageTab", true, 0);
		public readonly IntPrefDefinition MasterDraftRankAtMatchStart = new IntPrefDefinition("masterDraftRankAtMatchStart", true, -1);
		public readonly IntPrefDefinition MasterConstructedRankAtMatchStart = new IntPrefDefinition("masterConstructedRankAtMatchStart", true, -1);
		public readonly BoolPrefDefinition ShouldCacheMastersRankAtMatchStart = new BoolPrefDefinition("shouldCacheMastersRankAtMatchStart", true, true);

		public readonly IntPrefDefinition LastKnownDeckQuestCompleteCount = new IntPrefDefinition("lastKnownDeckQuestCompleteCount", true, 0);
		public readonly IntPrefDefinition LastKnownDeckQuestTotal = new IntPrefDefinition("lastKnownDeckQuestTotal", true, 0);
		public readonly StringPrefDefinition LastKnownDeckQuestRewardID = new StringPrefDefinition("lastKnownDeckQuestRewardID", true, string.Empty);

		public readonly StringPrefDefinition SeenCampaigns = StringPrefDefinition.UserPref("seenCampaigns", string.Empty);
		public readonly BoolPrefDefinition SeenIntroCampaignComplete = BoolPrefDefinition.UserPref("seenIntroCampaignComplete", false);
		public readonly StringPrefDefinition SeenCampaignCompletions = StringPrefDefinition.UserPref("seenCompletedCampaigns", string.Empty);
		public readonly StringPrefDefinition SeenPuzzleCompletions = StringPrefDefinition.UserPref("seenPuzzleCompletions", string.Empty);
		public readonly StringPrefDefinition SeenProductOwnerships = StringPrefDefinition.UserPref("seenProductOwnerships", string.Empty);

		public readonly StringPrefDefinition LastPlayer1TotemStateTrigger = new StringPrefDefinition("lastPlayer1TotemStateTrigger", true, string.Empty);
		public readonly StringPrefDefinition LastPlayer2TotemStateTrigger = new StringPrefDefinition("lastPlayer2TotemStateTrigger", true, string.Empty);
		public readonly BoolPrefDefinition ShouldUse24HourClock = new BoolPrefDefinition("shouldUse24HourClock", true, false);
		public readonly StringPrefDefinition IDForLastCompleteTournamentGame = StringPrefDefinition.UserPref("idForLastCompleteTournamentGame", string.Empty);
		public readonly BoolServerSettingDefinition HasSeenFoundersPackStore = generateBoolServerDefinition(PhoenixServerSettingKey.HasSeenFoundersPackStore, false);
		public readonly IntPrefDefinition UnlockedReferralRewards = new IntPrefDefinition("unlockedReferralRewards", true, 0);
		public readonly BoolServerSettingDefinition HasSeenPuzzlesCallToAction = generateBoolServerDefinition(PhoenixServerSettingKey.HasSeenPuzzlesCallToAction, false);

		#endregion

		#region KeyBindings

		/// <summary>
		/// Assigned last in the constructor, because its default comes from GetInitialLocale, which
		/// reads LanguageSet.
		/// </summary>
		public readonly EnumPrefDefinition<Locale> SavedLocale;

		#endregion

		#region Hotkeys

		/// <summary>
		/// Each read wraps hotkeyPrefs in a new ReadOnlyDictionary, so callers can look up hotkey
		/// definitions without adding or replacing any.
		/// </summary>
		public ReadOnlyDictionary<PhoenixServerSettingKey, IntServerSettingDefinition> HotkeyPrefs { get { return new ReadOnlyDictionary<PhoenixServerSettingKey, IntServerSettingDefinition>(hotkeyPrefs); } }

		/// <summary>
		/// Indexes hotkeyPrefs directly. The constructor registers this key through
		/// generateHotkeyDefinition, so the lookup finds it on any constructed instance.
		/// </summary>
		public IntServerSettingDefinition Hotkey_AttackWithAll { get { return hotkeyPrefs[PhoenixServerSettingKey.Hotkey_AttackWithAll]; } }

		public IntServerSettingDefinition Hotkey_NextAction { get { return hotkeyPrefs[PhoenixServerSettingKey.Hotkey_NextAction]; } }

		public IntServerSettingDefinition Hotkey_Replay { get { return hotkeyPrefs[PhoenixServerSettingKey.Hotkey_Replay]; } }

		/// <summary>
		/// Dictionary to allow us to look up settings definitions from a non-typed key.
		/// </summary>
		private readonly Dictionary<PhoenixServerSettingKey, IntServerSettingDefinition> hotkeyPrefs = new Dictionary<PhoenixServerSettingKey, IntServerSettingDefinition>();

		#endregion

		/// <summary>
		/// Runs once per singleton, called from Instance. The steps are ordered so the config text
		/// loads before any config definition is built, SettingNamespace is read before the
		/// namespaced login prefs, and LanguageSet is assigned before GetInitialLocale reads it; a
		/// null LanguageSet there would throw.
		/// </summary>
		private Prefs()
		{
			string archivepath;
			// Asks the Android runtime for the current activity's application info to find
			// sourceDir, the path of the installed package archive. Each using block disposes its
			// Java handle.
			using (AndroidJavaClass unityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer"))
			using (AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
			using (AndroidJavaObject context = currentActivity.Call<AndroidJavaObject>("getApplicationInfo"))
			{
				archivepath = context.Get<String>("sourceDir");
			}
			// The jar:file scheme with a !/ separator addresses an entry inside that archive, here
			// the bundled phoenix.cfg.
			string url = "jar:file://" + archivepath + "!/assets/bin/Data/phoenix.cfg";
			using(WWW www = new WWW(url))
			{
				// Spins until the WWW request reports done, so the text is complete before
				// InitializeDefaultConfig reads it.
				while(!www.isDone)
				{
					//could just block here, since it's loading from local source
				}
				// If the load reports an error, the default config is initialized from an empty
				// string instead of whatever text was read.
				ConfigDefinition.InitializeDefaultConfig(string.IsNullOrEmpty(www.error) ? www.text : string.Empty);
			}

			// Stays empty on any platform the switch below does not list, and HockeyAppID then
			// defaults to an empty string.
			string hockeyAppID = string.Empty;
			SettingNamespace = new StringConfigDefinition("SettingNamespace", string.Empty);
			GatewayHostname = new StringConfigDefinition("GatewayHostname", "gateway-1.example");
			PlatformAuthURL = new StringConfigDefinition("platformAuthURL", "https://platform.example");
			AssetURL = new StringConfigDefinition("AssetURL", "https://assets.example");
			AssetVersionURL = new StringConfigDefinition("AssetVersionURL", "https://dist.example");
			SocialService = new StringConfigDefinition("socialService", "wss://friends.example");
			AnalyticsURL = new StringConfigDefinition("AnalyticsURL", "https://platform.example:27400/collector/v1/");
    		AllowDiagnostics = new BoolConfigDefinition("AllowDiagnostics", false);

			// Each case pair groups a player build with its editor, so both share one app ID.
			switch (Application.platform)
			{
				case RuntimePlatform.WindowsPlayer:
				case RuntimePlatform.WindowsEditor:
					hockeyAppID = "<HOCKEYAPP_APP_ID_WINDOWS>";
					
					break;
				case RuntimePlatform.OSXPlayer:
				case RuntimePlatform.OSXEditor:
					hockeyAppID = "<HOCKEYAPP_APP_ID_OSX>";
					
					break;
				case RuntimePlatform.Android:
					hockeyAppID = "<HOCKEYAPP_APP_ID_ANDROID>";
					
					break;
				case RuntimePlatform.IPhonePlayer:
					hockeyAppID = "<HOCKEYAPP_APP_ID_IOS>";
					break;
			}
			HockeyAppID = new StringConfigDefinition("HockeyAppID", hockeyAppID);
			RequireHockey = new ConstantSettingDefinition<bool>(true);

			UseSteam = new BoolConfigDefinition("UseSteam", true);
			ForceRealExternalProducts = new BoolConfigDefinition("ForceRealExternalProducts", true);
			LocaleTest = new ConstantSettingDefinition<bool>(false);

			SkipOpening = new ConstantSettingDefinition<bool>(false);
			IgnoreSystemMessages = new ConstantSettingDefinition<bool>(false);
			AnalyticsEnabled = new ConstantSettingDefinition<bool>(true);
			DebugAnalytics = new ConstantSettingDefinition<bool>(false);

			ReferralURL = new ConstantSettingDefinition<string>("https://www.site.example/register/?ref=");
			EnablePhoneLayout = new ConstantSettingDefinition<bool>(true);
			LanguageSet = new ConstantSettingDefinition<string>(LanguageSetOption.Standard.ToString());

			// Read once here and passed as the source to the three remembered-login prefs below.
			var settingSource = SettingNamespace.Get();

			RememberUser = BoolPrefDefinition.SystemPref("rememberUser", false, settingSource);
			RememberedUser = StringPrefDefinition.SystemPref("rememberedUser", null, settingSource);
			// Unlike RememberedUser, the password pref is built from DeviceUniqueIdentifier.ID and
			// an empty-string default, as well as the namespace.
			RememberedPassword = new EncryptedStringPrefDefinition("rememberedPass", DeviceUniqueIdentifier.ID, false, string.Empty, settingSource);
			AutoLoginGuest = BoolPrefDefinition.SystemPref("autoLoginGuest", false);

			NetworkLogging = new BoolConfigDefinition("NetworkLogging", false);
			GatewayPort = new IntConfigDefinition("gatewayPort", 39389);

			AutoLoginUsername = new StringConfigDefinition("autoLoginUser");
			AutoLoginPassword = new StringConfigDefinition("autoLoginPassword");

			DemoModeAvailable = new BoolConfigDefinition("demoModeAvailable", false);
			ResetCampaignAvailable = new BoolConfigDefinition("resetCampaignAvailable", false);

			SuppressConsole = new BoolConfigDefinition("suppressConsole", false);
			ExposeAudioErrors = new BoolConfigDefinition("exposeAudioErrors", false);

			// Hotkey Settings
			generateHotkeyDefinition(PhoenixServerSettingKey.Hotkey_AttackWithAll, Key.A);
			// Each call stores its definition in hotkeyPrefs, which a field initializer already
			// created. The default is the InControl Key cast to int; for NextAction that is Space.
			generateHotkeyDefinition(PhoenixServerSettingKey.Hotkey_NextAction, Key.Space);
			generateHotkeyDefinition(PhoenixServerSettingKey.Hotkey_Replay, Key.R);

			// Example: with LanguageSet at Standard and a system locale of ru,
			// IsLocaleSupported(ru) is false, so the initial locale falls back to
			// GetDefaultLocale, which gives en.
			SavedLocale = new EnumPrefDefinition<Locale>("SavedLocale", false, GetInitialLocale());
			SavedLocale.Save();		// if the PlayerPref does not exist, we need to save it here, otherwise until the user messes with the Language settings, Prefs.Instance.SavedLocale.HasValue() returns false. It has a value in memory, it's just not saved to disk yet.
		}

		/// <summary>
		/// Creates an int server definition with the key's integer value as its default and records
		/// it, so GetIntServerSettingByKey and the Hotkey_ properties can find it. The indexer
		/// assignment replaces any earlier entry for the same key.
		/// </summary>
		private void generateHotkeyDefinition(PhoenixServerSettingKey settingKey, Key hotkey)
		{
			var hotkeyPref = generateIntServerDefinition(settingKey, (int)hotkey);
			hotkeyPrefs[settingKey] = hotkeyPref;
		}

		/// <summary>
		/// Static because instance field initializers cannot call instance members. Casts the enum
		/// key to the int key that the definition stores.
		/// </summary>
		private static IntServerSettingDefinition generateIntServerDefinition(PhoenixServerSettingKey settingKey, int defaultValue)
		{
			return new IntServerSettingDefinition((int)settingKey, defaultValue);
		}

		private static BoolServerSettingDefinition generateBoolServerDefinition(PhoenixServerSettingKey settingKey, bool defaultValue)
		{
			return new BoolServerSettingDefinition((int)settingKey, defaultValue);
		}

		/// <summary>
		/// On the first read, builds the object and then installs an AccountPrefFormatter. Later
		/// reads return the cached object and leave the formatter alone.
		/// </summary>
		public static Prefs Instance
		{
			get
			{
				if(_instance == null)
				{
					_instance = new Prefs();

					SimpleSettings.AccountPrefFormatter = new AccountPrefFormatter();
				}
				return _instance;
			}
		}

		/// <summary>
		/// After this, the next Instance read builds a new object, which reloads the config and
		/// sets the formatter again.
		/// </summary>
		public static void Reset()
		{
			_instance = null;
		}

		#region Language/Locale Helpers

		public bool IsSELROVIABuild
		{
			get
			{
				// The chained Get calls yield the language-set string. The result is true only
				// when that string equals the RU option's name.
				string currentLanguage = this.LanguageSet.Get().Get();
				return currentLanguage == LanguageSetOption.RU.ToString();
			}
		}

		public bool IsLocaleSupported(Locale locale)
		{
			IEnumerable<Locale> supportedLocales;
			// The case labels use nameof, so they match the enum names that LanguageSet stores via
			// ToString.
			switch (LanguageSet.Get().Get())
			{
				case nameof(LanguageSetOption.Standard):
					// Standard gives every supported locale except ru, in priority order. RU gives
					// ru alone. Any other string gives all supported locales.
					supportedLocales = LocaleProvider.SupportedLocalesOrderedByPriority.Except(SOLNEREXEnumerable.Only(Locale.ru));
					break;
				case nameof(LanguageSetOption.RU):
					supportedLocales = SOLNEREXEnumerable.Only(Locale.ru);
					break;
				default:
					supportedLocales = LocaleProvider.SupportedLocalesOrderedByPriority;
					break;
			}

			return supportedLocales.Contains(locale);
		}

		public Locale GetDefaultLocale()
		{
			// Only two outcomes: ru for the RU language set, en otherwise.
			return IsSELROVIABuild ? Locale.ru : Locale.en;
		}

		public Locale GetInitialLocale()
		{
			// Checks in order. The RU set forces ru. Otherwise it uses the system locale if
			// IsLocaleSupported accepts it. Failing that, it calls GetDefaultLocale, which can
			// only return en here because the RU case was already handled.
			return IsSELROVIABuild ? Locale.ru : IsLocaleSupported(TextLocalization.SystemLocale) ? TextLocalization.SystemLocale : GetDefaultLocale();
		}

		#endregion

		#region IServerSettingQuerySource

		/// <summary>
		/// Named int settings come from the switch, hotkeys fall through to the hotkeyPrefs lookup,
		/// and any other key throws ArgumentException. Example: Hotkey_Replay matches no case, is
		/// found in hotkeyPrefs, and returns the definition whose default is (int)Key.R.
		/// </summary>
		public ServerSetting<int> GetIntServerSettingByKey(PhoenixServerSettingKey key)
		{
			switch(key)
			{
				case PhoenixServerSettingKey.ChosenPVPQueue:
					return this.ChosenPVPQueue.Get();
				case PhoenixServerSettingKey.SelectedCampaignNode:
					return this.SelectedCampaignNode.Get();
				case PhoenixServerSettingKey.EmoteIndex_WellPlayed:
					return this.WellPlayedEmoteIndex.Get();
				case PhoenixServerSettingKey.EmoteIndex_Greet:
					return this.GreetEmoteIndex.Get();
				case PhoenixServerSettingKey.EmoteIndex_Thanks:
					return this.ThanksEmoteIndex.Get();
				case PhoenixServerSettingKey.EmoteIndex_Taunt:
					return this.TauntEmoteIndex.Get();
				case PhoenixServerSettingKey.EmoteIndex_Oops:
					return this.OopsEmoteIndex.Get();
				case PhoenixServerSettingKey.EmoteIndex_Curse:
					return this.CurseEmoteIndex.Get();
				case PhoenixServerSettingKey.EmoteIndex_Hmm:
					return this.HmmEmoteIndex.Get();
			}

			IntServerSettingDefinition hotkeyDef;
			if (this.hotkeyPrefs.TryGetValue(key, out hotkeyDef))
			{
				return hotkeyDef.Get();
			}

			throw new ArgumentException(string.Format("no int setting def for {0}", key));
		}

		/// <summary>
		/// Casting an int to the enum never fails, so an unknown number reaches the
		/// ArgumentException in GetIntServerSettingByKey.
		/// </summary>
		ServerSetting<int> IServerSettingQuerySource<int>.GetServerSettingByKey(int key)
		{
			return this.GetIntServerSettingByKey((PhoenixServerSettingKey)key);
		}

		/// <summary>
		/// Resolves only these four keys; every other key, including the other bool server
		/// settings, throws ArgumentException.
		/// </summary>
		public ServerSetting<bool> GetBoolServerSettingByKey(PhoenixServerSettingKey key)
		{
			switch(key)
			{
				case PhoenixServerSettingKey.DisableAdvancedDeckBuilder:
					return this.DisableAdvancedDeckBuilder.Get();
				case PhoenixServerSettingKey.SmartAutoPass:
					return this.SmartAutoPass.Get();
				case PhoenixServerSettingKey.ShouldTargetingArrowSnap:
					return this.ShouldTargetingArrowSnap.Get();
				case PhoenixServerSettingKey.MuteTickle:
					return this.MuteTickle.Get();
			}

			throw new ArgumentException(string.Format("no bool setting def for {0}", key));
		}

		ServerSetting<bool> IServerSettingQuerySource<bool>.GetServerSettingByKey(int key)
		{
			return this.GetBoolServerSettingByKey((PhoenixServerSettingKey)key);
		}

		/// <summary>
		/// No float server settings are defined here, so every float query throws
		/// NotSupportedException.
		/// </summary>
		ServerSetting<float> IServerSettingQuerySource<float>.GetServerSettingByKey(int key)
		{
			throw new NotSupportedException();
		}
		#endregion
	}
}
