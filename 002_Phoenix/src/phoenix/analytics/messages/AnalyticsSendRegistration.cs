/*
 * Registration message that posts a snapshot of the form to "sendRegistration".
 */
using JsonFx.Json;
using System.Collections.Generic;

namespace phoenix.analytics.messages
{
  class AnalyticsSendRegistration : SessionAnalyticsData
  {
    [JsonName("form")]
    public Dictionary<string, object> Form;

    public AnalyticsSendRegistration(string username, string email, string language)
    {
      // Only username, email and language carry user input, and email fills both email entries.
      // Password, confirmation, COPPA and opt-in entries hold true, and the country and security
      // entries are empty, so no password or answer text is sent.
      Form = new Dictionary<string, object> {
        { "Username", username },
        { "Password", true },
        { "PasswordConfirmation", true },
        { "Email", email },
        { "EmailConfirmation", email },
        { "IsCoppaCompliant", true },
        { "CountryCode", string.Empty},
        { "Language", language },
        { "OptInOffers", true },
        { "SecurityQuestion", string.Empty },
        { "SecurityQuestionAnswer", string.Empty }
      };
    }

    public override string UrlEndPoint
    {
      get
      {
        return "sendRegistration";
      }
    }
  }
}
