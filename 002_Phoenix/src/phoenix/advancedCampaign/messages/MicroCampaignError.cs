/*
 * JSON network message carrying one localizable error text read from the "error" field.
 */
using solnerex.core.data.JSON;
using solnerex.core.localization;
using JsonFx.Json;

namespace phoenix.advancedCampaign.messages
{
  [SolnerexJsonMessage(false)]
  public class MicroCampaignError : NetworkMessageEvent
  {
    #region Framework

    [JsonName("error")]
    public LocalizableText Error;

    #endregion
  }
}
