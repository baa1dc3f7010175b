/*
 * Listens on the session for two system message types and shows each message's text in an OK
 * prompt scoped to the logged-in session. Nothing is shown when the player has chosen to ignore
 * system messages. Listeners are added in Start and removed in OnDestroy.
 */
using UnityEngine;
using phoenix.UI.prompt.commands;
using phoenix.UI.prompt;
using solnerex.core.session;
using solnerex.core.commands;
using phoenix.UI.prompt.prompts;
using phoenix.preferences;
using phoenix.network;

namespace phoenix.UI.globalNav { 
	class HandleSystemMessage : MonoBehaviour {

		void Start()
		{
			var session = solnerex.core.Finder.FindOrThrow<SessionProvider>();
			session.AddListener<SystemMessage>(handleMessage);
			session.AddListener<SystemMessageULB>(handleMessage);
		}

		void OnDestroy ()
		{
            SessionProvider session;
            // TryFind is used instead of FindOrThrow so that teardown does not throw when the
            // session provider is already gone.
            if (solnerex.core.Finder.TryFind<SessionProvider>(out session))
            {
				session.RemoveListener<SystemMessage>(handleMessage);
				session.RemoveListener<SystemMessageULB>(handleMessage);
			}
		}
        
		static void handleMessage(SystemMessage msg)
		{
            displayMessageAlert(msg.Message);
		}

        static void handleMessage(SystemMessageULB msg)
        {
            displayMessageAlert(msg.Text);
        }

        static void displayMessageAlert(solnerex.core.localization.LocalizableText message)
        {
            // When this preference is on, the message is only logged and no prompt appears.
            if (Prefs.Instance.IgnoreSystemMessages.Get().Get())
            {
                Debug.Log("Ignoring SystemMessage with message: " + message.DisplayText);
                return;
            }
            solnerex.core.commands.CommandUtil.Execute(new DisplayPhoenixPrompt(PhoenixModalScope.LoggedInSession, new OkPrompt(message)));
        }
	}
}
