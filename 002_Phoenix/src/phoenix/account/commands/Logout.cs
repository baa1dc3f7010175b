/*
 * Calls RunPreLogout on every PreLogoutHandler, one at a time, waiting for each to finish. It then
 * ends the session if one is found and disconnects the platform; when no platform provider is
 * found it clears the token directly. The Login scene transition comes last, after all of this.
 */
using System.Collections;
using phoenix.UI;
using phoenix.UI.globalNav;
using solnerex.core;
using solnerex.core.commands;
using solnerex.core.platform.providers;
using solnerex.core.session;
using solnerex.core.wargServer;
using UnityEngine;

namespace phoenix.account.commands
{
    /// Ends the player's session and goes back to the Login scene; the platform token is kept only when asked (to log back in).
    public class Logout : Command
    {
        private readonly bool keepToken;

        public Logout(bool keepToken = false)
        {
            this.keepToken = keepToken;
        }

        protected override IEnumerator execute()
        {
            foreach (var handler in Object.FindObjectsOfType<PreLogoutHandler>())
            {
                yield return handler.RunPreLogout();
            }

            SessionProvider session;
            if (Finder.TryFind(out session))
            {
                session.Terminate(WargSession.DisconnectReasons.RequestedLogout);
            }

            PlatformProvider platform;
            if (Finder.TryFind(out platform))
            {
                // Passes !keepToken, so plain Logout() passes true and Logout(true) passes false.
                platform.Disconnect(!keepToken);
            }
            else if (!keepToken)
            {
                PlatformProvider.ClearToken();
            }

            yield return new SceneTransition(PhxScenes.Login);
        }
    }
}
