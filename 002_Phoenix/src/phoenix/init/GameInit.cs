/*
 * Boots the game from its first scene. A coroutine reuses or creates the persistent app object,
 * and on first creation it parses command-line options into it. In batch mode the coroutine wipes
 * local data and quits. Otherwise it sets up the engine, crash reporting, audio, locale and
 * quality. It then finds each service provider in the scene and gives it a data source built
 * around the shared session, and registers the store product providers. Finally it waits for the
 * splash movie to end and switches to the login scene.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using Mono.Options;
using UnityEngine;
using UnityEngine.Assertions;
using solnerex.core;
using solnerex.core.abilities;
using solnerex.core.account;
using solnerex.core.achievements;
using solnerex.core.achievements.status;
using solnerex.core.archetypes;
using solnerex.core.attributes;
using solnerex.core.audio;
using solnerex.core.audio.settings;
using solnerex.core.client;
using solnerex.core.commands;
using solnerex.core.commerce;
using solnerex.core.data;
using solnerex.core.deck;
using solnerex.core.device;
using solnerex.core.errorInfo;
using solnerex.core.hockeyapp;
using solnerex.core.matchmaking;
using solnerex.core.networking;
using solnerex.core.notifications;
using solnerex.core.notifications.messages.incoming;
using solnerex.core.platform;
using solnerex.core.platform.util;
using solnerex.core.platform.security;
using solnerex.core.session;
using solnerex.core.settings.config.definitions;
using solnerex.core.settings.playerPrefs.definitions;
using solnerex.core.sqlite;
using solnerex.core.video;
using solnerex.u5bundles.bundles;
using phoenix.achievements;
using phoenix.attributes;
using phoenix.commerce;
using phoenix.commerce.external;
using phoenix.commerce.external.googleStore;
using phoenix.commerce.googleStore;
using phoenix.data;
using phoenix.init.data;
using phoenix.localization;
using phoenix.localization.commands;
using phoenix.login;
using phoenix.login.data;
using phoenix.matchmaking;
using phoenix.movie;
using phoenix.network;
using phoenix.platform;
using phoenix.preferences;
using phoenix.UI.globalNav;
using phoenix.util;
using UnityExternalEnhencements;

namespace phoenix.init {
	public class GameInit : MonoBehaviour {
		/// <summary>
		/// When set in the inspector, Start still runs all initialization but never waits for the
		/// movie or loads the login scene.
		/// </summary>
		[SerializeField]
		bool SuppressSceneChange;

		[SerializeField]
		private VideoPlayer splashMovie;

		[SerializeField]
		private AppPersistenceObject appPersistenceObjectPrefab;
		
		/// <summary>
		/// Headless cleanup: removes the asset requester, clears PlayerPrefs, closes and deletes
		/// every CoreDB, and deletes the persistent data and temporary cache folders before forcing
		/// a quit. Each step has its own catch that only logs a warning, so one failing step does
		/// not stop the ones after it.
		/// </summary>
		void RunBatchMode() { 
			if(Finder.TryFind<AssetRequester>(out AssetRequester a)) { DestroyImmediate(a); }
			PlayerPrefs.DeleteAll();
			PlayerPrefs.Save();
			try {
				try { 
					var dbs = GameObject.FindObjectsOfType(typeof(CoreDB));
					foreach(CoreDB db in dbs) { db.CloseAndDelete(); }
				}catch (Exception ex) { Debug.LogWarning(ex); }
				try {
					Directory.Delete(Application.persistentDataPath, true);
					var parent = new DirectoryInfo(Application.persistentDataPath).Parent.FullName;
					// The parent folder is removed only when nothing else is left in it, so a
					// parent that holds other data is kept.
					if(Directory.Exists(parent) && Directory.GetFileSystemEntries(parent).Length == 0) { Directory.Delete(parent, true); }
				}catch (Exception ex) { Debug.LogWarning(ex); }
				try {
					Directory.Delete(Application.temporaryCachePath, true);
					var parent = new DirectoryInfo(Application.temporaryCachePath).Parent.FullName;
					if(Directory.Exists(parent) && Directory.GetFileSystemEntries(parent).Length == 0) 
						{ Directory.Delete(parent, true); }
				}catch (Exception ex) { Debug.LogWarning(ex); }
			}catch (Exception e) {
				Debug.LogWarningFormat("Unable to delete {0}, {1}", Application.persistentDataPath, e);
			}
			// The quit runs whether or not the deletions succeeded.
			ExitApplicationControl.GlobalForceQuit();
		}

		IEnumerator Start()
    {
      // On a later pass through this scene the existing object is found, so StartUpData and the
      // parsed command line survive from the first pass.
      if( !Finder.TryFind<AppPersistenceObject>( out AppPersistenceObject appPersistenceObject ) )
          { appPersistenceObject = initializeAppPersistentData(); }
			var batchmode = appPersistenceObject.AppPersistentData.GetOne<CommandLineData>().BatchMode;
			// yield break ends the coroutine here, so batch mode skips all other initialization.
			if(batchmode) { RunBatchMode(); yield break; }
       
			Shader.EnableKeyword( "ETC1_EXTERNAL_ALPHA" );
      
			ReflectionTypeInitializer.Initialize();
 
			yield return null;
 
			FreeTypeEngine.Initialize();

			PlatformUtil.ProjectPlatform = new PhoenixPlatformUtil();
      
			// From here on, assertions throw. Running inside the editor throws below, which ends
			// this coroutine.
			Assert.raiseExceptions = true;
			
			if( Application.isEditor )
			{
				throw new InvalidOperationException( "The code is built for release, but you are in the editor. Please recompile for Debug!" );
			}
	    
			//I'm not sure why, but app settings in the project settings isn't picking this up
			Application.targetFrameRate = 30;
			// Any time scale other than 1 is logged and reset to 1, so a different speed has to
			// come from the pref named in the message.
			if( !Mathf.Approximately( Time.timeScale, 1f ) )
			{
				Debug.LogError( "Invalid timescale: " + Time.timeScale +". If you want to test with a different timescale, set the 'DebugTimeScale' pref in your .cfg file" );
				Time.timeScale = 1f;
			}
			
      CertificateValidation.Init();
			
			// This order is important. The session source must be set before any calls to Finder
			// The account source must be the last source set, and must not be set until after
			// the session, commerce, and notification sources are set.

			if( !string.IsNullOrEmpty( Prefs.Instance.HockeyAppID ) )
			{
				// Crash reporting starts only when an ID is set and the provider exists, with the
				// device identifier as contact and the user ID fixed to "None". If RequireHockey
				// is on, a missing ID or provider aborts startup; if it is off, either is skipped
				// silently.
				if( Finder.TryFind( out HockeyAppProvider hockey ) )
				{
					hockey.Initialize( Prefs.Instance.HockeyAppID, "1.23.3.3313", false, showfeedback: true, useRuntimeReport: true );
					hockey.UserID = "None";
					hockey.Contact = DeviceUniqueIdentifier.ID;
				}
				else if( Prefs.Instance.RequireHockey.Get().Get() )
				{
					throw new Exception("HockeyAppProvider not found.");
				}
			}
			else if( Prefs.Instance.RequireHockey.Get().Get() )
			{
				throw new Exception("HockeyAppID not set.");
			}

			Application.backgroundLoadingPriority = ThreadPriority.High;

			AttributeDefinitions.Initialize( PhoenixAttributes.Definitions );

			//Sounds will be faded in elsewhere
			VolumeControl volume = GameObjectUtil.GetComponentForced<VolumeControl>( AudioController.Instance.gameObject );
			volume.Initialize( new AudioCategoryVolumePrefDefinition[] { Prefs.Instance.MusicVolume, Prefs.Instance.SFXVolume, Prefs.Instance.AmbienceVolume, Prefs.Instance.CardVolume } );

      // Intro movie can play as soon as scene is loaded. Once its started we need
      // to disable the auto flag to make sure it plays only the first time we go
      // through this init script (after updates, etc we need to reinit, but we dont want to play
      // the movie multiple times)
			if( !Prefs.Instance.SkipOpening.Get().Get() && appPersistenceObject.AppPersistentData.GetOne<StartUpData>().ShowMovie )
			{
				splashMovie.gameObject.SetActive( true );
        appPersistenceObject.AppPersistentData.GetOne<StartUpData>().ShowMovie = false;
      }

			SessionProvider session = Finder.FindOrThrow<SessionProvider>();
			session.gameObject.AddComponent<LocaleProvider>();

			// A saved locale that is not supported is replaced by the default before localization
			// loads.
			if( !Prefs.Instance.IsLocaleSupported( Prefs.Instance.SavedLocale ) ) {
				Prefs.Instance.SavedLocale.Set(Prefs.Instance.GetDefaultLocale());
			}

			InitializeLocalization initLocalization = new InitializeLocalization(Prefs.Instance.SavedLocale, Prefs.Instance.LocaleTest.Get().Get());

			// Steps the localization routine inline and forwards each value it yields, so this
			// coroutine waits exactly as long as that routine does.
			while (initLocalization.MoveNext()) {
				yield return initLocalization.Current;
			}

			// Each provider below is fetched with FindOrThrow, so a missing one aborts startup.
			// Most of the sources are built on the shared session.
			AbilitiesProvider abilities = Finder.FindOrThrow<AbilitiesProvider>();

			abilities.SetSource( new WargAbilitiesSource( session, new BasicAbilityFactory() ) );

			Notifications notifications = Finder.FindOrThrow<Notifications>();

			notifications.SetSource( new WargNotificationsSource( session, PhoenixNotificationHandler.AutoAcknowledge ) );

			CommandExecutor executor = Finder.FindOrThrow<CommandExecutor>();
			
			Archetypes archetypes = Finder.FindOrThrow<Archetypes> ();

			archetypes.SetSource( new WargArchetypesSource( session, executor, new PhoenixArchetypes(), null, 3 ) );

			WalletProvider walletProvider = Finder.FindOrThrow<WalletProvider>();
			WalletFactory commerceProvider = Finder.FindOrThrow<WalletFactory>();
			
			walletProvider.SetSource( new PhoenixWalletSource( session, commerceProvider ) );

			Decks decks = Finder.FindOrThrow<Decks>();

			decks.SetSource( new WargDecksSource( session, new PhoenixDecks(), null ) );
			
			AccountProvider account = Finder.FindOrThrow<AccountProvider>();

			// The account factory is set before the source, and the source is given the provider
			// itself.
			account.SetFactory( new PhoenixAccount() );
			account.SetSource( new WargAccountSource( account, session ) );

			Achievements achievements = Finder.FindOrThrow<Achievements>();
			AchievementStatuses achievementStatuses = Finder.FindOrThrow<AchievementStatuses>();

			achievements.SetSource( new WargAchievementsSource( achievementStatuses, SessionProvider.Find(), new PhoenixAchievements() ) );
		
			MatchmakingProvider matchmakingProvider = Finder.FindOrThrow<MatchmakingProvider>();
			matchmakingProvider.SetSource( new PhoenixMatchmaking( session ) );
			
			NetworkStatusProvider networkStatusProvider = Finder.FindOrThrow<NetworkStatusProvider>();

			networkStatusProvider.SetSource( new WargNetworkStatusSource( session ) );
			
			commerceProvider.gameObject.AddComponent<SellAllDataProvider>();
			// Store setup must leave an IExternalProductProvider on the product object, or startup
			// throws.
			if( !addProductsForPlatform( Finder.FindOrThrow<ProductProvider>().gameObject, appPersistenceObject ) )
			{
				throw new InvalidOperationException( "Could not identify external product provider for platform." );
			}
			
			// Since we're starting here and not from the login scene, set an appropriate-initial
      // resolution if we aren't on mobile. The reason why this is in a coroutine is because
      // just setting the resolution won't take effect so we need to wait until the next frame
      // for the SetResolutionCommand to apply the desired changes.
      if( !Application.isEditor && !Application.isMobilePlatform )
      {
        // If the screen resolution is smaller then 800 x 600, we want too update it immediately
        if( Screen.width < 800 || Screen.height < 600 )
        {
          // On desktop builds, a window smaller than 800 by 600 in either dimension is resized to
          // 800 by 600. For example, 1024x576 qualifies because its height is under 600. The
          // command is stepped inline because the change only applies on a later frame.
          SetResolutionCommand fixedResolution = new SetResolutionCommand( 800, 600, false );

          while( fixedResolution.MoveNext() )
          {
            yield return fixedResolution.Current;
          }
        }
      }
      // Quality level and the phone playmat override come from prefs on every pass.
      PhoenixQualityUtil.Apply( Prefs.Instance.QualityLevel.Get().Get() );
      PhxScenesUtil.ForceDesktopPlaymatOnPhone = Prefs.Instance.ForceDesktopPlaymatOnPhone;
			
			if( !SuppressSceneChange )
			{
        // Loading priority was raised to High earlier in Start and is set back to Normal only
        // after the splash movie stops.
        while( splashMovie.Playing )
        {
          yield return null;
        }

        Application.backgroundLoadingPriority = ThreadPriority.Normal;
        CommandUtil.Execute( new SceneTransition( PhxScenes.Login, string.Empty, string.Empty ) );
   }
		}

		private AppPersistenceObject initializeAppPersistentData() {
			// Runs only when no persistent object exists. It adds fresh StartUpData and
			// CommandLineData, and the option callbacks write into that CommandLineData.
			AppPersistenceObject appPersistenceObject = AppPersistenceObject.Instantiate(appPersistenceObjectPrefab);

			appPersistenceObject.AppPersistentData.Add( new StartUpData() );

			CommandLineData commandLineData = new CommandLineData();
			appPersistenceObject.AppPersistentData.Add( commandLineData );
			if( !Application.isMobilePlatform ) {
				// batchmode is a flag that is set when present. The id option goes through
				// long.TryParse, which sets GASUserID to 0 when the text is not a number. The
				// token is stored as given. None of these options are parsed on mobile platforms.
				var optSet = new Mono.Options.OptionSet() {
				{ "batchmode", "Batch mode (headless) mode for Steam uninstall",  v => commandLineData.BatchMode = null != v },
				{ "sz_pers_id=", "GAS user id for SELROVIA users",  v => long.TryParse(v, out commandLineData.GASUserID) },
				{ "sz_token=", "GAS auth token for SELROVIA users",  v => commandLineData.GASAuthToken = v },                    
				};
				// The parse result lists the unrecognized arguments, such as the executable path,
				// and it is discarded.
				optSet.Parse(System.Environment.GetCommandLineArgs());
			}
			return appPersistenceObject;
		}

		/// <summary>
		/// Adds Google billing to the persistent object if it is missing, and adds a Google Play
		/// product provider to the product object. Unless ForceRealExternalProducts is on, a test
		/// provider is added when no IExternalProductProvider component is found. Returns whether
		/// such a component is present afterwards.
		/// </summary>
		private static bool addProductsForPlatform( GameObject productObject, AppPersistenceObject appPersistenceObject )
		{
			appPersistenceObject.AddComponentIfMissing<GoogleIABProvider>();
			productObject.AddComponent<GooglePlayProductProvider>();
			var type = typeof(IExternalProductProvider);
			if(!Prefs.Instance.ForceRealExternalProducts.Get().Get() && productObject.GetComponent(type) == null )
			{
				productObject.AddComponent<TestExternalProductProvider>();
			}

			return productObject.GetComponent( type ) != null;
		}
	}
}
