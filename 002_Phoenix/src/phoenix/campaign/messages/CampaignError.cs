/*
 * Incoming campaign error message whose localizable text is read from the JSON field "msg".
 */
using solnerex.core.data.JSON;
using solnerex.core.localization;
using phoenix.matchmaking;
using JsonFx.Json;

namespace phoenix.campaign.messages
{
    [SolnerexJsonMessage(false)]
    public class CampaignError : NetworkMessageEvent
    {
        [JsonName("msg")]
        public LocalizableText Message;
    }
}
