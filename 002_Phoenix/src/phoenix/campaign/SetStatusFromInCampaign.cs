/*
 * Selectable validator whose answer is fixed in Start. It returns statusToSet while the intro
 * campaigns are incomplete and defaultState once they are complete; before Start runs it returns
 * true.
 */
using solnerex.core.ui;
using UnityEngine;

namespace phoenix.campaign
{
    public class SetStatusFromInCampaign : MonoBehaviour, ISelectableValidator
    {
        [SerializeField] bool statusToSet = false;
        [SerializeField] bool defaultState = false;
        private bool valid = true;

        private void Start()
        {
            var campaign = solnerex.core.Finder.FindOrThrow<phoenix.advancedCampaign.AdvancedCampaignProvider>();

            if (campaign.IntroCampaignsComplete == false)
            {
                valid = statusToSet;
                return;
            }
            valid = defaultState;
        }

        bool ISelectableValidator.Validate()
        {
            return valid;
        }
    }
}
