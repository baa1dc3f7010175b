using System.Collections.Generic;
using solnerex.core.data.JSON;
using JsonFx.Json;

namespace phoenix.leaderboards.messages.outgoing

{
   /// <summary>
   /// Outgoing message to request a users rank on a leadearboard
   /// </summary>
   [SolnerexJsonMessage(false)]
   public class PhoenixGetUsersRank
   {
      /// <summary>
      /// Ordered List of leaderboards to retrieve ranks for
      /// </summary>
      [JsonName("boards")]
      public List<string> BoardNames;
   }
}
