/*
 * Sends the player to the league scene to present a season reset, sharing the reset message and an
 * acknowledgement flag through a context object registered under ContextName. The command then
 * waits frame by frame until that flag is set, and removes the context afterwards.
 */
using System.Collections;
using solnerex.core.commands;
using phoenix.account.commands;
using phoenix.command;
using phoenix.data.context;
using phoenix.data.league.messages;
using phoenix.UI;
using phoenix.UI.globalNav;
using UnityEngine;

namespace phoenix
{
   /// <summary>
   /// Takes the player to the league scene to show what rank they have been reset to, and waits until they acknowledge it.
   /// </summary>
   public class PresentLeagueResetToPlayer : Command
   {
      public const string ContextName = "GoToLeagueForReset";

      private readonly LeagueSeasonReset resetMessage;

      public PresentLeagueResetToPlayer(LeagueSeasonReset resetMessage)
      {
         this.resetMessage = resetMessage;
      }

      protected override IEnumerator execute()
      {
         // The named context exists for as long as a reset is being presented, so a second request
         // made during that time logs an error and ends without switching scenes.
         if (ContextObjectUtil.GetContextObject(ContextName) != null)
         {
            Debug.LogError($"Already showing league reset.");
            yield break;
         }

         // Both objects must be added to the context before the scene transition so that code
         // running in the league scene can reach them through ContextName.
         var context = ContextObjectUtil.CreateContextObject(ContextName);

         var resetAcknowledgmentContext = context.Add(new PlayerAcknowledgementState());

         var resetEventContext = context.Add(new LeageResetRankContext());
         resetEventContext.ResetMessage = resetMessage;

         yield return CommandUtil.Execute(new SceneTransition(PhxScenes.League));

         while (!resetAcknowledgmentContext.Acknowledged)
         {
            yield return null;
         }

         // Cleanup happens only after acknowledgement; until then the context stays registered and
         // every later reset request is refused by the check above.
         ContextObjectUtil.CleanupContextObject(ContextName);
      }
   }
}
