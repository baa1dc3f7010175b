using System.Collections;
using solnerex.core.commands;
using phoenix.UI.prompt;
using phoenix.UI.prompt.commands;
using phoenix.demoMode;
using phoenix.preferences;
using System.Linq;
using UnityEngine;

namespace phoenix.login.eula
{
   /// <summary>
   /// Shows the controller map prompt once: only when the preference allows it and at least one
   /// joystick reports a non-empty name.
   /// </summary>
   public class ShowFirstTimeControllerMap : Command
   {
      protected override IEnumerator execute()
      {
         var isControllerPluggedIn = Prefs.Instance.ShowControllerLayoutOnLogin &&
                                     !(Input.GetJoystickNames().All(string.IsNullOrEmpty));
         if (!isControllerPluggedIn)
         {
            yield break;
         }

         // The preference is cleared before the prompt is shown, so the map is not offered again
         // on later logins even if the prompt is never finished.
         Prefs.Instance.ShowControllerLayoutOnLogin.Set(false);

         yield return new DisplayPhoenixPrompt(PhoenixModalScope.LoggedInSession, new ControllerMapPrompt());
      }
   }
}
