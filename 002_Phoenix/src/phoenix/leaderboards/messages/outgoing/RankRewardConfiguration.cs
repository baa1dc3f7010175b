using System.Collections.Generic;
using solnerex.core.data.JSON;
using JsonFx.Json;

namespace phoenix.leaderboards.messages.outgoing
{
   /// <summary>
   /// SDK Message sent to configure what type and how many reward packs are given to players at the end of each league. 
   /// </summary>
   [SolnerexJsonMessage(false)]
   public class RankRewardConfiguration : NetworkMessageEvent
   {
      [JsonName("packs")]
      public int Packs = 0;
      
      [JsonName("rarities")]
      public List<string> Rarities;
   }
}
