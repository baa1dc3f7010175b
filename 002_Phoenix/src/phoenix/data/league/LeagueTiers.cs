/*
 * Holds a ladder's tiers sorted by ascending score. It maps a score to the highest tier whose
 * threshold it meets, or to the first tier above it, which is null past the top.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using phoenix.data.league.messages;

namespace phoenix.data.league
{
    /// A ladder: its tiers from the lowest score threshold up, and the tier a score reaches.
    public class LeagueTiers
    {
        private readonly List<LeagueTier> tiers;

        public LeagueTiers(Tuple<string, int>[] tiers)
        {
            this.tiers = tiers.Select(t => new LeagueTier(t)).OrderBy(t => t.Score).ToList();
        }

        public IEnumerable<LeagueTier> Tiers { get { return tiers; } }

        public LeagueTier TierForScore(float score)
        {
            // A score below every threshold still gets the lowest tier, and an empty ladder gives
            // the placement default. For example, thresholds 0, 100 and 200 with score 150 yield
            // the 100 tier.
            LeagueTier reached = tiers.Count > 0 ? tiers[0] : LeagueTier.Default;
            foreach (LeagueTier tier in tiers)
            {
                if (tier.Score <= score)
                {
                    reached = tier;
                }
            }
            return reached;
        }

        public LeagueTier NextTierForScore(float score)
        {
            return tiers.FirstOrDefault(t => t.Score > score);
        }

        public LeagueTier TierForLeagueInfo(LeagueInfo info)
        {
            return info.IsInPlacement ? LeagueTier.Default : TierForScore(info.NewScore);
        }
    }
}
