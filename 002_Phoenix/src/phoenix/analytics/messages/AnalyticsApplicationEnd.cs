/*
 * Application-end message: carries every start field plus the session length, which is seconds
 * since startup rounded to a whole number, and posts to "end".
 */
using JsonFx.Json;
using System;
using UnityEngine;

namespace phoenix.analytics.messages
{
  class AnalyticsApplicationEnd : AnalyticsApplicationStart
  {
    [JsonName("session_length")]
    public int SessionLength;

    public AnalyticsApplicationEnd()
    {
      SessionLength = Convert.ToInt32(Time.realtimeSinceStartup);
    }

    public override string UrlEndPoint
    {
      get
      {
        return "end";
      }
    }
  }
}
