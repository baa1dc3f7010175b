/*
 * Base for every analytics message: each subclass names its endpoint and gets a UTC Unix timestamp
 * in milliseconds when constructed.
 */
using solnerex.core;
using JsonFx.Json;
using System;

namespace phoenix.analytics.messages
{
  public abstract class BaseAnalyticsData
  {
    [JsonName("timestamp")]
    public long Timestamp;

    public abstract string UrlEndPoint { get; }

    protected BaseAnalyticsData()
    {
      Timestamp = UnixTimeUtil.ToUnixTimeMilliseconds(DateTime.UtcNow);
    }
  }
}
