/*
 * Performs a whole login as one command: it ends any current session, connects to the gateway, and
 * runs the authentication command the caller supplies. It then loads the session scene and game
 * data and walks through the opening screens. The caller polls Progress while it runs and reads
 * the error properties after Completed. Each failure stops the coroutine with yield break. Waits
 * for match status, EULA status and the message of the day start before authentication and are
 * awaited only later.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using solnerex.core;
using solnerex.core.account;
using solnerex.core.collection;
using solnerex.core.commands;
using solnerex.core.data.async;
using solnerex.core.hockeyapp;
using solnerex.core.localization;
using solnerex.core.localization.service;
using solnerex.core.networking.wargServer;
using solnerex.core.platform;
using solnerex.core.platform.util;
using solnerex.core.session;
using solnerex.core.switchboard;
using solnerex.core.wargServer;
using solnerex.core.wargServer.connectors;
using phoenix.bundles.commands;
using phoenix.collection;
using phoenix.commerce.external;
using phoenix.data.social;
using phoenix.demoMode;
using phoenix.login.eula;
using phoenix.notifications;
using phoenix.platform;
using phoenix.preferences;
using phoenix.UI.prompt;
using phoenix.UI.prompt.commands;
using phoenix.UI.prompt.prompts;
using platformCore.authentication;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace phoenix.login.commands
{
	public class Login : Command
	{
		private readonly string hostname;
		private readonly int port;
		/// <summary>
		/// Supplied by LoginUI, so one Login flow serves guest, password and command-line-token
		/// authentication.
		/// </summary>
		private readonly Func<AsyncConnection, AuthenticationCommand> authGenerator;
		private const float SHOW_OPENING_FREQUENCY_HOURS = 24;	//Once a day


		public Login(Func<AsyncConnection, AuthenticationCommand> authGenerator)
		{
			this.authGenerator = authGenerator;
			// Gateway host and port are read once here, so a preference change after construction
			// does not affect this instance.
			hostname = Prefs.Instance.GatewayHostname.Value;
			port = Prefs.Instance.GatewayPort.Value;	
		}

		public string Progress { get; private set; }
		public LoginError ExplicitErrorReason { get; private set; }
		public string Error { get; private set; }
		public string ErrorInfoUrl { get; private set; }
		public bool HasAuthError { get; private set; }
		public AuthenticationCommand.ErrorTypes AuthErrorType { get; private set; }

		protected override IEnumerator execute()
		{
			SessionProvider sessionProvider = Finder.FindOrThrow<SessionProvider>();
			// Any existing session is ended with the Reconnect reason before a new connection is
			// built.
			sessionProvider.Terminate( WargSession.DisconnectReasons.Reconnect );

			var deviceOS = new Dictionary<string, string>{{"Layout", PlatformUtil.CurrentPlatformAsString},
															{"Screen.Height", Screen.height.ToString()},
															{"Screen.Width", Screen.width.ToString()}};
			if(Application.isMobilePlatform) {
			  // A dpi reported as 0 is sent as "-1", the same value non-mobile platforms send for
			  // both dpi and diagonal.
			  deviceOS.Add("Screen.Dpi", Mathf.Approximately(Screen.dpi,0) ? "-1" : Screen.dpi.ToString());
			  deviceOS.Add("Screen.DiagonalInches", PlatformUtil.GetDiagonalScreenSize().ToString());
			  FBManager fbManager = Finder.FindOrThrow<FBManager>();
			  // On mobile the login does not continue until the FBManager deep link is
			  // initialized, checked once per frame.
			  while (!fbManager.DeepLinkInitialized)
			    yield return null;
			  deviceOS.Add("DeepLink", fbManager.DeepLink);
			} else {
			deviceOS.Add("Screen.Dpi", "-1");
			deviceOS.Add("Screen.DiagonalInches", "-1");
			}

			SOLNEREXSystemInfo systemInfo = new SOLNEREXSystemInfo(deviceOS);
			GatewayConnector gatewayConnector = new GatewayConnector(hostname, port, true, "1.23.3.3313", systemInfo, new WargSocketLogConfiguration(Prefs.Instance.NetworkLogging.Get(), solnerex.core.wargServer.LogType.Error) );
			var connection = new AsyncConnection(gatewayConnector);
			
			Progress = L.LT("login.connecting");
			Connect connect = new Connect(connection, gatewayConnector);
			yield return  connect;

			// A connect error with a reason becomes ExplicitErrorReason carrying the
			// client-version callback, which LoginUI checks before Error.
			if (!string.IsNullOrEmpty(connect.ErrorReason))
			{
				ExplicitErrorReason = new LoginError(connect.ErrorReason, clientVersionErrorCallback);
				yield break;
			}

			Error = connect.Error;
			if (!string.IsNullOrEmpty(Error))
			{
				// At this point connect.ErrorReason is already known to be empty; Error carries
				// the message.
				ExplicitErrorReason = new LoginError(connect.ErrorReason, null);
				yield break;
			}

			// Not being connected with no error recorded ends the command with no error fields
			// set.
			if (connection.CurrentState != AsyncConnection.State.CONNECTED)
				yield break;
			
			Progress = L.LT("login.Authenticating");
			
			// OpeningViewedToday returns false, so showOpening is true and the message of the day
			// is requested on each login.
			bool showOpening = !OpeningViewedToday();


			//Start these early so they aren't delayed until we get to this packet from Login Server
			WaitForInMatchStatus inMatchStatus = new WaitForInMatchStatus();
			CommandUtil.Execute(inMatchStatus);
			WaitForMOTD waitForMOTD = new WaitForMOTD();
			if (showOpening)
				CommandUtil.Execute(waitForMOTD);
			WaitForEulaStatus eulaStatus = new WaitForEulaStatus();
			CommandUtil.Execute(eulaStatus);

			AuthenticationCommand authCommand = this.authGenerator( connection );
			yield return authCommand;
			// An authentication error also stores its info URL and error type, which LoginUI maps
			// to Error, ErrorWithUrl or Warning views.
			Error = authCommand.Error;
			if (!string.IsNullOrEmpty(Error))
			{
				HasAuthError = true;
				ErrorInfoUrl = authCommand.ErrorInfoUrl;
				AuthErrorType = authCommand.ErrorType;
				yield break;
			}

			if (connection.CurrentState != AsyncConnection.State.AUTHENTICATED)
				yield break;
			

			sessionProvider.Initialize( connection.Session );
			CommandUtil.Execute(new ConnectPlatformSocket(Prefs.Instance.SocialService, "phoenix"));
			Prefs.Instance.AutoLoginGuest.Set( authCommand is AuthenticateAsGuest );
			if (authCommand is AuthenticateWithGAS)
			{
				yield return new EnforceValidSELROVIAUserScreenName();
			}

			AccountProvider accountProvider = Finder.FindOrThrow<AccountProvider>();
			
			HockeyAppProvider hockeyAppProvider;
			if(Finder.TryFind(out hockeyAppProvider)) {
				ScreenNameData screenNameData = accountProvider.Account.GetOne<ScreenNameData>();
				// Joins screen name and ID, e.g. name Pilot and ID 42 give "Pilot+42".
				string uniqueUserId = string.Format( "{0}+{1}", screenNameData.ScreenName, screenNameData.ScreenNameId );
				hockeyAppProvider.UserID = uniqueUserId;
				hockeyAppProvider.Contact =  accountProvider.Account.Username;
			}

			Progress = L.LT("login.Authenticated");

			// The match-status wait started before authentication must finish before the
			// LoginSession scene is added.
			while (!inMatchStatus.Completed)
				yield return null;

			SceneManager.LoadScene(PhxScenes.LoginSession.GetSceneNameForPhxScene(), LoadSceneMode.Additive);

			bool disconnected = false;
			// Set by the Disconnected listener while data loads; the chained load below is
			// interrupted when it turns true, and the listener is removed afterwards.
			System.Action onDisconnect = () => disconnected = true;

			sessionProvider.Session.AddListener<SessionProvider.Disconnected>(onDisconnect);

			setProgress("login.loadingData");

			//Load up resources that we need to leave happy.  This is bad, I think the problem ought to be handled differently
			LocalizationProvider localizationProvider = Finder.FindOrThrow<LocalizationProvider>();
			if (!localizationProvider.Initialized)
				yield return
					new LoadAsyncData( localizationProvider );

			LoadU5Bundles u5BundlesLoader = new LoadU5Bundles();
			yield return u5BundlesLoader;
			// A failed bundle load shows a prompt with the status code, but login continues.
			if ( !u5BundlesLoader.Status().Succeeded )
			{
				yield return new DisplayPhoenixPrompt(PhoenixModalScope.Application, 
						new OkPrompt(new LocalizedString("login.bundleError", u5BundlesLoader.Status().Code), null)
					);
			}


			Finder.FindOrThrow<PhoenixNotificationProvider>().Initialize();
			LoadAsyncData priorityAsyncData = PhoenixAsyncProviders.GetPriorityAsyncData();
			IEnumerator collectionInitializer = initializeCollection(sessionProvider);
			LoadAsyncData asyncData = PhoenixAsyncProviders.GetAsync();
			// Loads priority data, then sets up the collection, then loads the remaining async
			// data, in that order.
			yield return priorityAsyncData
				.Then(collectionInitializer)
				.Then(asyncData)
				.WithInterruptOnAction(() => disconnected);

			sessionProvider.Session.RemoveListener<SessionProvider.Disconnected>(onDisconnect);

			if (disconnected)
			{
				Error = L.LT("login.loadedDisconnect");
				yield break;
			}

			// Data still pending when the chain returns is reported as a timeout.
			if (asyncData.PendingData.Count > 0)
			{
				Error = L.LT("login.dataTimeout");
				yield break;
			}

			if (disconnected)
				yield break;

			IExternalProductProvider externalProductProvider = Finder.FindOrThrow<IExternalProductProvider>();
			externalProductProvider.Request();

			Progress = L.LT("login.loadedData");

			if (Prefs.Instance.DemoModeAvailable && !DemoMode.Activated)
			{
				
				var okPrompt = new BinaryPrompt(L.LT("demo.enableprompt.message"), L.LT("prompt.generic.no"), L.LT("prompt.generic.yes") );
				// DemoMode.Activated takes the prompt's result after the prompt closes.
				yield return new DisplayPhoenixPrompt(PhoenixModalScope.Application, okPrompt).Then(()=>DemoMode.Activated = okPrompt.Result);
			}

			// SkipOpening ends the command here, before the EULA, message of the day, controller
			// map and opening timestamp.
			if (Prefs.Instance.SkipOpening.Get().Get())
				yield break;

			while (!eulaStatus.Completed)
				yield return null;
			
			// The EULA is shown only when the status wait reports it unverified.
			if (!eulaStatus.Verified)
			{
				yield return new ShowEula(eulaStatus.EulaData);
			}

			// Without showOpening the MOTD wait was never started, so it is not awaited.
			if (!showOpening)
				yield break;

			while (!waitForMOTD.Completed) 
				yield return null;

			if (waitForMOTD.MotdMsg != null)
				yield return new ShowMOTD(waitForMOTD.MotdMsg);

			ShowFirstTimeControllerMap controllerMap = new ShowFirstTimeControllerMap();
			// The controller-map enumerator is stepped by hand, passing each value it yields on to
			// this coroutine's runner.
			while (controllerMap.MoveNext())
				yield return controllerMap.Current;
			
			// Reached only when the whole opening sequence ran.
			UpdateOpeningLastViewedTime();
		}


		/// <summary>
		/// Opens this application's store listing by its identifier; passed along with connect
		/// error reasons and run by LoginUI after the version-mismatch message is cleared.
		/// </summary>
		private void clientVersionErrorCallback() {
			string appStoreUrl = string.Format( "market://details?id={0}", Application.identifier );
			Application.OpenURL( appStoreUrl );
		}

		/// <summary>
		/// Chooses the collection source from the ReRequestCollection switch; an uninitialized
		/// switchboard is only logged. The yield break makes this an iterator that finishes on its
		/// first step, so it fits the Then chain.
		/// </summary>
		private IEnumerator initializeCollection(SessionProvider sessionProvider)
		{
			var switchboard = Finder.FindOrThrow<FeatureSwitchboard>();
			if(!switchboard.Initialized){
				Debug.LogError("FeatureSwitchboard not initialized, cannot load collection.");
				//continue without exiting is all this failure case really demands.
			}

			Collection collection = Finder.FindOrThrow<Collection>();
			bool useWaryCollection = switchboard.GetStatus("ReRequestCollection").Open;
			if(useWaryCollection) {
				collection.SetSource(new WaryWargCollectionSource(sessionProvider) );
			} else {
				collection.SetSource(new WargCollectionSource(sessionProvider) );	//the existing base game implementation
			}
			yield break;
		}

		private void setProgress(string key)
		{
			Progress = L.LT( key );
		}

		public static bool OpeningViewedToday()
		{
			return false;
		}

		private static void UpdateOpeningLastViewedTime()
		{
			// Stores the current UTC time as Unix milliseconds converted to WargTime.
			Prefs.Instance.LastViewedOpening.Set( WargTime.FromMilliseconds( UnixTimeUtil.ToUnixTimeMilliseconds( DateTime.UtcNow ) ) );
		}
	}
}
