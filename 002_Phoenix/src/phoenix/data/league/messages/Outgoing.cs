/*
 * Builds the outgoing message object that requests league ranks by name.
 */
using System.Collections.Generic;

namespace phoenix.data.league.messages
{
  public static class Outgoing
  {
    public static object LeagueGetRanks()
    {
      return new Dictionary<string, object>() { { "name", "LeagueGetRanks" } };
    }
  }
}
