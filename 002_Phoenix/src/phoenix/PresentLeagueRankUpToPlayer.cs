/*
 * Shows a league rank-up by storing the rank message in a named context object, moving to the
 * League scene, and waiting for the player to acknowledge. The context object is the only state
 * shared with the scene, and it is removed once acknowledgement arrives.
 */
using System.Collections;
using solnerex.core.commands;
using solnerex.core.data.composition;
using phoenix.command;
using phoenix.data.context;
using phoenix.data.league.messages;
using phoenix.UI.globalNav;

namespace phoenix
{
	public class PresentLeagueRankUpToPlayer : Command
    {
		public const string ContextName = "GoToLeague";
		readonly LeagueRank rankUpMessage;

		public PresentLeagueRankUpToPlayer(LeagueRank rankUpMessage)
        {
			this.rankUpMessage = rankUpMessage;
        }

        protected override IEnumerator execute()
        {
			// Only one league presentation may run at a time. An existing context under this name
			// ends the command without any transition.
			if (ContextObjectUtil.GetContextObject(ContextName) != null)
            {
                UnityEngine.Debug.LogError("Already showing league.");
                yield break;
            }
			
			DataComposition contextObject = ContextObjectUtil.CreateContextObject(ContextName);
            var rankUpAcknowledgmentContext = contextObject.Add(new PlayerAcknowledgementState());

			var rankUpEventContext = contextObject.Add(new LeagueRankUpContext());
			rankUpEventContext.rankUpMessage = rankUpMessage;

            // The context is filled before the transition so it is already there when the League
            // scene loads.
            yield return CommandUtil.Execute(new SceneTransition(PhxScenes.League, string.Empty, string.Empty));

            // Acknowledged is polled once per frame. Setting it is left to whatever reads
            // PlayerAcknowledgementState from the context.
            while (!rankUpAcknowledgmentContext.Acknowledged)
            {
                yield return null;
            }

			ContextObjectUtil.CleanupContextObject(ContextName, true);
		}
    }

	public class LeagueRankUpContext : solnerex.core.data.composition.DataComponent
    {
		public LeagueRank rankUpMessage;
    }
}
