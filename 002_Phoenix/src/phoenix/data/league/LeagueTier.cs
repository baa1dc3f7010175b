/*
 * Splits a tier name into a league and a tier number by its trailing digits, and keeps the score
 * threshold paired with it.
 */
using System;
using phoenix.enums;

namespace phoenix.data.league
{
    /// One step of a ladder: its name ("Gold3", "Master"), the league and tier number read from it, and its score.
    public class LeagueTier
    {
        public static readonly LeagueTier Default = new LeagueTier(new Tuple<string, int>(League.InPlacement.ToString(), 0));

        public LeagueTier(Tuple<string, int> tier)
        {
            Name = tier.Item1;
            Score = tier.Item2;
            int digits = Name.Length;
            // Walks back over trailing digits: for "Gold3" digits stops at 4, giving "Gold" and 3,
            // while "Master" stays at 6, giving tier 0.
            while (digits > 0 && char.IsDigit(Name[digits - 1]))
            {
                digits--;
            }
            League league;
            // A name prefix that parses to no League, ignoring case, becomes Unranked.
            League = Enum.TryParse(Name.Substring(0, digits), true, out league) ? league : League.Unranked;
            Tier = digits < Name.Length ? int.Parse(Name.Substring(digits)) : 0;
        }

        public string Name { get; private set; }

        public int Score { get; private set; }

        public League League { get; private set; }

        public int Tier { get; private set; }

        public override string ToString()
        {
            return string.Format("[LeagueTier {0}: {1}]", Name, Score);
        }
    }
}
