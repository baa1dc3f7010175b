/*
 * Builds the outgoing campaign messages as dictionaries holding only a name: one asks for the
 * current status and one asks for a reset.
 */
using System.Collections.Generic;

namespace phoenix.campaign.messages
{
    public static class Outgoing
    {
        public static object CampaignGetStatus()
        {
            return new Dictionary<string, object> { {"name", "CampaignGetStatus"} };
        }

        public static object CampaignReset()
        {
            return new Dictionary<string, object> { {"name", "CampaignReset"} };
        }
    }
}
