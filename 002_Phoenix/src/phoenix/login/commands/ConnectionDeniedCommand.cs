/*
 * Built from an incoming ConnectionDenied message and shows an application-scoped OK prompt with
 * the denial reason under the connection-denied header.
 */
using System.Collections;
using solnerex.core.commands;
using solnerex.core.match.commands;
using phoenix.UI.prompt;
using phoenix.UI.prompt.commands;
using phoenix.UI.prompt.prompts;

namespace phoenix.login.commands
{
   public class ConnectionDeniedCommand : Command
   {
      [MessageCommandConstructor]
      public ConnectionDeniedCommand(ConnectionDenied message)
      {
         this.message = message;
      }

      protected override IEnumerator execute()
      {
         // The prompt command is yielded, so it runs as part of this command rather than being
         // started separately.
         yield return new DisplayPhoenixPrompt(
            PhoenixModalScope.Application,
            new OkPrompt(message.Reason.DisplayText, "login.connectionerror.connectiondenied.header"));
      }

      private ConnectionDenied message;
   }
}
