/*
 * Extends ChestReward with the archetype IDs read from the archIDs JSON key. ToString prints those
 * IDs joined into one line.
 */
using System.Collections.Generic;
using solnerex.core.archetypes;
using solnerex.core.products;
using JsonFx.Json;

namespace phoenix.data.rewards
{
    //Rewards that get chosen when opening a PhoenixChest.
    public class PhoenixChestReward : ChestReward
    {
        [JsonName("archIDs")]
        public List<ArchetypeID> ArchIDs;

        public override string ToString()
        {
            return string.Format("[PhoenixChestReward] ArchIDs: {0}", solnerex.core.util.StringUtil.JoinString(ArchIDs));
        }
    }
}
