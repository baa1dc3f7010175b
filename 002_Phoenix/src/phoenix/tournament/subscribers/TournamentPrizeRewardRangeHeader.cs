/*
 * Sets its Text to the rank range a prize tier covers. Leaderboard prizes are shifted by one for
 * display, while run prizes are shown as stored. An End of -1 renders as "Start+", equal bounds as
 * a single number, and anything else as "Start - End".
 */
namespace phoenix.tournament.subscribers
{
    using solnerex.core.data.composition;
    using phoenix.tournament.data;
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// A subscriber that formats a range for a reward tier.
    /// </summary>
    [RequireComponent(typeof(Text))]
    public class TournamentPrizeRewardRangeHeader : Subscriber<TournamentPrizeData>
    {
        /// <inheritdoc />
        protected override void modelChanged()
        {
            base.modelChanged();

            GetComponent<Text>().text = getRangeText();
        }

        private string getRangeText()
        {
            // For a leaderboard tier, Start 0 and End 2 show as "1 - 3". Start 3 with End -1 shows
            // as "4+".
            int rankStart = model.PrizeType == InstantiateTournamentPrizeList.PrizeType.Leaderboard
                ? model.Prize.Start + 1
                : model.Prize.Start;
            int rankEnd = model.PrizeType == InstantiateTournamentPrizeList.PrizeType.Leaderboard
                ? model.Prize.End + 1
                : model.Prize.End;

            bool isRank = rankStart == rankEnd;
            // This checks the raw End, so the shifted value of 0 for a leaderboard tier does not
            // stop it from being treated as open-ended.
            bool isInfinite = model.Prize.End == -1;

            string format = isInfinite ? "{0}+" : isRank ? "{0}" : "{0} - {1}";

            return string.Format(format, rankStart, rankEnd);
        }
    }
}
