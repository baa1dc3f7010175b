/*
 * Asks the session to reset the campaign, then waits frame by frame until a campaign status
 * message arrives before starting the post-login transition.
 */
using System.Collections;
using solnerex.core;
using solnerex.core.commands;
using solnerex.core.session;
using phoenix.campaign.messages;
using phoenix.login.commands;
using UnityEngine;

namespace phoenix.campaign.command
{
    public class ResetCampaignCommand : Command
    {
        /// <summary>
        /// Set only by the status handler and never cleared, so it serves a single run of this
        /// instance.
        /// </summary>
        private bool campaignStatusUpdated;
        
        protected override IEnumerator execute()
        {
            var session = Finder.FindOrThrow<SessionProvider>();
            session.Write(Outgoing.CampaignReset());
            session.AddListener<CampaignStatus>(onCampaignStatusChanged);

            while (!campaignStatusUpdated)
            {
                yield return null;
            }

            // The listener is removed before the transition so later status messages no longer
            // reach this command.
            session.RemoveListener<CampaignStatus>(onCampaignStatusChanged);
            CommandUtil.Execute(new PostLoginTransition());
        }

        private void onCampaignStatusChanged(CampaignStatus msg)
        {
            campaignStatusUpdated = true;
        }
    }
}
