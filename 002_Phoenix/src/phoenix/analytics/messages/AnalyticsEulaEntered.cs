/*
 * Session message with no extra fields, posted to the "eulaEntered" endpoint.
 */
namespace phoenix.analytics.messages
{
  class AnalyticsEulaEntered : SessionAnalyticsData
  {
    public AnalyticsEulaEntered()
      : base()
    {
    }

    public override string UrlEndPoint
    {
      get
      {
        return "eulaEntered";
      }
    }
  }
}
