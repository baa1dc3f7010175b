/*
 * Starts a game from an advanced campaign node. It reads the node's play data and the campaign ID
 * from the AdvancedCampaignContext object, then builds a chain of avatar choice, game start and
 * match play. That chain is either routed through deck selection or run directly, and this
 * coroutine ends at once after handing it to CommandUtil.
 */
using System;
using System.Collections;
using solnerex.core;
using solnerex.core.attributes;
using solnerex.core.commands;
using solnerex.core.data.composition;
using solnerex.core.ids;
using phoenix;
using phoenix.advancedCampaign;
using phoenix.advancedCampaign.data;
using phoenix.attributes;
using phoenix.avatarChoice.commands;
using phoenix.campaign;
using phoenix.campaign.data;
using phoenix.command;
using phoenix.data.context;
using phoenix.enums;
using phoenix.match;
using phoenix.match.commands;
using phoenix.matchmaking;
using phoenix.scenes;

namespace phoenix.advancedCampaign.command {

    public class PlayAdvancedCampaignGame : Command {
        private readonly DataComposition nodeData;

        public PlayAdvancedCampaignGame(DataComposition nodeData) {
            this.nodeData = nodeData;
        }

        protected override IEnumerator execute() {
            bool allowDeckSelect = nodeData.GetOne<CampaignNodePlayData>().AllowDeckSelect;

            // The campaign ID comes from the context object registered under
            // CreateAdvancedCampaignContext's name, not from the node data.
            AdvancedCampaignContext advancedCampaignContext = ContextObjectUtil.GetContextObjectByComponent<AdvancedCampaignContext>(CreateAdvancedCampaignContext.AdvancedCampaignContextName);
            CampaignID campaignID = advancedCampaignContext.CampaignID;
            CampaignID nodeID = nodeData.GetOne<NodeData>().Node;
            CampaignID entryCampaignID = nodeData.GetOne<NodeData>().EntryCampaignID;

            // For the intro campaign, a Noop command stands in for the pending avatar choice, so
            // no choice is presented.
            Command presentAvatarChoiceCommand = AdvancedCampaignProvider.IsIntroCampaign(campaignID) ? new Noop() : new PresentPendingAvatarChoice().AsCommand();

            // The chain is built on demand from the SelectDeck result. When deck selection is
            // disabled it is built with null, so StartAdvancedCampaignGame receives no deck
            // selection.
            Func<SelectDeck, IEnumerator> afterSelect = (selectDeck) =>
                presentAvatarChoiceCommand
                    .Then(new StartAdvancedCampaignGame(entryCampaignID, nodeID, selectDeck).WithBlockingInputContext())
                    .Then(new PlayMatch());

            if (allowDeckSelect) {
                CommandUtil.Execute(new SelectDeck(GameModes.Campaign, afterSelect));
            } else {
                CommandUtil.Execute(afterSelect(null));
            }

            yield break;
        }
    }
}
