/*
 * Reads four campaign attributes at construction and exposes their values on each property read.
 * The string properties return an empty string in place of null.
 */
using solnerex.core;
using solnerex.core.attributes;
using solnerex.core.data.composition;
using solnerex.core.ids;
using UnityEngine;
using phoenix.attributes;
using phoenix.campaign.data;

namespace phoenix.advancedCampaign.data
{
    public class CampaignData : DataComponent
    {
        private readonly ReadOnlyAttribute<CampaignID> campaignID;
        private readonly ReadOnlyAttribute<string> campaignRewardDisplay;
        private readonly ReadOnlyAttribute<CampaignID> prerequisiteCampaignID;
        private readonly ReadOnlyAttribute<string> solitaireGameType;

        public CampaignData(ReadOnlyAttributes attributes)
        {
            // CampaignID reads the MicroCampaignParent attribute and PrerequisiteCampaignID reads
            // PlayableWhenCampaignCompleted, so the property names differ from the attributes
            // behind them.
            campaignID = attributes.GetAttribute<CampaignID>(PhoenixAttributes.MicroCampaignParent);
            campaignRewardDisplay = attributes.GetAttribute<string>(PhoenixAttributes.MicroCampaignRewardDisplay);
            prerequisiteCampaignID = attributes.GetAttribute<CampaignID>(PhoenixAttributes.PlayableWhenCampaignCompleted);
            solitaireGameType = attributes.GetAttribute<string>(PhoenixAttributes.SolitaireGameType);
        }

        public CampaignID CampaignID
        {
            get { return campaignID.Value; }
        }

        public string CampaignRewardDisplay
        {
            get { return campaignRewardDisplay.Value ?? string.Empty; }
        }

        public CampaignID PrerequisiteCampaignID
        {
            get { return prerequisiteCampaignID.Value; }
        }

        public string SolitaireGameType
        {
            get { return solitaireGameType.Value ?? string.Empty; }
        }

        /// <summary>
        /// True only for the exact, case-sensitive game type "Puzzle"; an unset type becomes empty
        /// and yields false.
        /// </summary>
        public bool IsPuzzleCampaign
        {
            get { return SolitaireGameType == "Puzzle"; }
        }
    }
}
