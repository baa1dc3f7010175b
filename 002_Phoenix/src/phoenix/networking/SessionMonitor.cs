/*
 * Reacts to a lost session by recording a localized reason and restarting the game from the main
 * scene. Start registers handleDisconnect with the session provider, and OnDestroy removes it if
 * the provider can still be found. A disconnect starts a coroutine that sets the static
 * DisconnectError by reason. It then waits while the prompter for the logged in session scope is
 * prompting and resets TemporallyEnforcedCommand. Finally it tears down the command executor,
 * every object outside an AppPersistenceObject, all contexts and the preferences, disconnects the
 * platform provider and loads the main scene.
 */
using System.Collections;

using solnerex.core;
using solnerex.core.commands;
using solnerex.core.session;
using solnerex.core.ui.prompt.finders;
using solnerex.core.ui.prompt.prompters;
using solnerex.core.ui.prompt.prompts;
using solnerex.core.wargServer;

using phoenix.command;
using phoenix.match.commands;
using phoenix.platform.providers;
using phoenix.preferences;
using phoenix.UI.prompt;
using UnityEngine;
using UnityEngine.SceneManagement;


namespace phoenix.networking
{
    public class SessionMonitor : MonoBehaviour
    {
        //-------------------------------------------
        // Properties
        //-------------------------------------------
        public static string DisconnectError { get; private set; }  // HACK to update error on single scene

        //-------------------------------------------
        // Methods 
        //-------------------------------------------
        public void Reset()
        {
            // Sets an empty string, which differs from the null stored for a server shutdown.
            DisconnectError = string.Empty;
        }
        
        //-------------------------------------------
        // Mono
        //-------------------------------------------
        void Start()
        {
            SessionProvider sessionProvider = SessionProvider.Find();
            sessionProvider.AddListener<SessionProvider.Disconnected>(handleDisconnect);
        }

        void OnDestroy()
        {
            SessionProvider sessionProvider;
            if(Finder.TryFind(out sessionProvider))
            {
                sessionProvider.RemoveListener<SessionProvider.Disconnected>(handleDisconnect);
            }
        }

        private void handleDisconnect(SessionProvider.Disconnected evt)
        {
            // The work runs as a coroutine so that it can wait frame by frame for an open prompt.
            StartCoroutine(disconnect(evt));
        }

        IEnumerator disconnect(SessionProvider.Disconnected evt)
        {
            // Reasons not listed here leave DisconnectError at its previous value.
            switch(evt.Reason)
            {
                case WargSession.DisconnectReasons.DUPLICATE_SESSION:
                    DisconnectError = L.LT("session.disconnect.duplicate");
                    break;
                case WargSession.DisconnectReasons.SERVER_SHUTDOWN:
                    DisconnectError = null;
                    break;
                case WargSession.DisconnectReasons.HEARTBEAT_FAIL:
                case WargSession.DisconnectReasons.SERVER_ERROR:
                    DisconnectError = L.LT("session.disconnect.error");
                    break;
                case WargSession.DisconnectReasons.DATABASE_CONNECTION_ERROR:
                    DisconnectError = L.LT("session.disconnect.dberror");
                    break;
            }
            
            // If no prompter exists for this scope, the loop is skipped and the reload happens in
            // the same frame.
            IModalPrompter<IPrompt> applicationPrompter = ScopedModalPrompterFinder<PhoenixModalScope>.FindPrompterForScope<IPrompt>(PhoenixModalScope.LoggedInSession);
            while(applicationPrompter != null && applicationPrompter.IsPrompting)
            {
                yield return null;
            }
            // Runs only after any open prompt has been dismissed, just before the teardown.
            TemporallyEnforcedCommand.Reset();
            reloadGame();
        }

        private void reloadGame()
        {
            CommandExecutor commandExecutor;
            if(Finder.TryFind(out commandExecutor))
            {
                // Destroyed immediately rather than at the end of the frame, so the executor is
                // gone before the remaining teardown steps.
                GameObject.DestroyImmediate(commandExecutor);
            }

            GameObject[] allGameObjects = GameObject.FindObjectsOfType<GameObject>();
            for(var i = 0; i < allGameObjects.Length; ++i)
            {
                GameObject gameObject = allGameObjects[i];
                // Objects that have an AppPersistenceObject on themselves or a parent survive the
                // reload. Every other object in the scene is destroyed.
                var parent = gameObject.GetComponentInParent<login.AppPersistenceObject>();
                if(parent != null)
                {
                    continue;
                }
                // Destroy takes effect at the end of the frame, so the rest of reloadGame still
                // runs.
                GameObject.Destroy(gameObject);
            }

            ContextObjectUtil.RemoveAllContexts();

            Prefs.Reset();

            Finder.FindOrThrow<PhoenixPlatformProvider>().Disconnect(true);
            // Loads the main scene after the platform disconnect and the preferences reset, using
            // the scene name mapped from PhxScenes.Main.
            SceneManager.LoadScene(PhxScenesUtil.GetSceneNameForPhxScene(PhxScenes.Main));
        }
    }
}
