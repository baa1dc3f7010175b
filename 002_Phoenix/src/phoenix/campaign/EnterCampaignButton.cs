/*
 * Unity button handler that runs EnterCampaignScene, with arguments null and false, through
 * CommandUtil.Execute.
 */
using UnityEngine;
using phoenix;
using phoenix.itemManager;
using solnerex.core.commands;

namespace phoenix.campaign
{
    public class EnterCampaignButton : MonoBehaviour
    {
        public void EnterCampaign()
        {
            CommandUtil.Execute(new EnterCampaignScene(null, false));
        }
    }
}
