/*
 * Plays a campaign node's cinematic as a command and then moves the player on. It first records
 * the node and its chapter in the campaign context and sets WonMatch, then plays the node's movie.
 * If the node is not yet complete, it tells the server and waits for a status reply, logging out
 * if none comes. Then it goes either to the campaign scene, when completion is to be animated, or
 * to any pending avatar and totem choices and back into the advanced campaign; a forced scene in
 * the completion data replaces either destination.
 */
using solnerex.core;
using solnerex.core.commands;
using solnerex.core.session;
using phoenix.account.commands;
using phoenix.advancedCampaign.data;
using phoenix.advancedCampaign.messages;
using phoenix.campaign.data;
using phoenix.cinematics.commands;
using phoenix.command;
using phoenix.data;
using phoenix.data.context;
using phoenix.demoMode;
using phoenix.UI.globalNav;
using System.Collections;
using solnerex.core.data;
using solnerex.core.data.composition;
using phoenix.avatarChoice.commands;
using phoenix.campaign;
using phoenix.totems.commands;

namespace phoenix.advancedCampaign.command
{
	public class PlayAdvancedCampaignCinematic : Command
	{
		private readonly CampaignID campaignID;
		private readonly DataComposition cinematicNodeData;

		public PlayAdvancedCampaignCinematic(CampaignID campaignID, DataComposition cinematicNodeData)
		{
			this.campaignID = campaignID;
			this.cinematicNodeData = cinematicNodeData;
		}

		override protected IEnumerator execute()
		{
			var campaignProvider = Finder.FindOrThrow<AdvancedCampaignProvider>();
			
			var selectedCampaign = campaignProvider.All[campaignID];
			
			var campaignNodeData = selectedCampaign.GetOne<AdvancedCampaignNodeData>();
			
			var campaignContext = ContextObjectUtil.GetContextObjectByComponent<AdvancedCampaignContext>("AdvancedCampaignContext");
			
			// The context is filled before the movie starts; WonMatch true is what makes the node
			// audio component hold back its first playback when its delayOnWonMatch is on.
			campaignContext.LastPlayedChapter = campaignNodeData.GetChapterForNode(cinematicNodeData);
			
			campaignContext.LastPlayedNode = cinematicNodeData;

			campaignContext.WonMatch = true;

			yield return new PlayCinematic(cinematicNodeData.GetOne<CampaignNodePlayData>().MovieToPlay);

			// The cinematic might already be complete if the UI didn't catch this.
			if (!cinematicNodeData.GetOne<IsCompleteData>().IsComplete)
			{
				yield return signalCinematicCompleted();
			}

			if (DemoMode.Activated)
			{
				DemoCampaignUtils.OverrideDataForDemoBeforePlayingNode(cinematicNodeData);
			}
			
			var animateCompletionData = selectedCampaign.GetOne<AdvancedCampaignAnimateCompletionData>();
			
			var sceneForceTransition = animateCompletionData.SceneForceTransition;
			
			if (animateCompletionData.AnimateCompletion)
			{
				// PhxScenes.Null means no forced scene, so the demo or the normal campaign scene
				// is chosen by DemoMode; any other value is used directly.
				yield return sceneForceTransition == PhxScenes.Null 
					? new SceneTransition(DemoMode.Activated ? PhxScenes.CampaignDemo : PhxScenes.Campaign)
					: new SceneTransition(sceneForceTransition);
			}
			else
			{
				// Pending avatar and totem choices are presented only once the intro campaigns are
				// complete, and always before the final transition.
				if (campaignProvider.IntroCampaignsComplete)
				{
					yield return new PresentPendingAvatarChoice();
					yield return new PresentPendingTotemChoice();
				}

				yield return sceneForceTransition == PhxScenes.Null
					? new EnterAdvancedCampaign(campaignID)
					: new SceneTransition(sceneForceTransition);
			}
		}

        /// <summary>
        /// Tells the server the node's movie was watched, then waits up to 10 seconds for a
        /// MicroCampaignStatus reply; without one the player is logged out.
        /// </summary>
        private IEnumerator signalCinematicCompleted()
        {
            var session = Finder.FindOrThrow<SessionProvider>();
            bool responseReceived = false;
            // Any MicroCampaignStatus counts as the reply; its content is not looked at.
            System.Action onResponseReceived = () =>
            {
                responseReceived = true;
            };

            try
            {
                // The listener is registered before the write so a reply arriving straight after
                // it is still caught.
                session.AddListener<MicroCampaignStatus>(onResponseReceived);

                var nodeData = cinematicNodeData.GetOne<NodeData>();
                session.Write(new MicroCampaignMovieCompleted(nodeData.EntryCampaignID, nodeData.Node));

                yield return new InterruptableCommand(new While(() => !responseReceived)).InterruptAfter(10.0f);
            }
            finally
            {
                // Runs on both reply and timeout, so the listener never outlives the wait.
                session.RemoveListener<MicroCampaignStatus>(onResponseReceived);
            }

            if (!responseReceived)
            {
                // Logout goes through CommandUtil.Execute rather than being yielded, so execute
                // carries on with the steps after the signal.
                CommandUtil.Execute(new Logout(false));
            }
        }
	}
}
