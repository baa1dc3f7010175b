/*
 * Sets two Animator bools for a league badge. One bool is named after the badge state to play, and
 * "RankUp" carries the rank-up flag.
 */
using UnityEngine;

namespace phoenix.profile.renderer
{
    [RequireComponent(typeof(Animator))]
    class LeagueBadgeAnimator : MonoBehaviour
    {
        private const string placementParam = "Placement";

        public void Run(int league, bool rankUp, bool justCompletedPlacement)
        {
            enums.League leagueEnum = (enums.League)league;
            string param = leagueEnum.ToString();
            
            // After placement, Bronze plays the InPlacement state, and any other league plays
            // "<League>Placement", built from the enum name plus the suffix.
            if (justCompletedPlacement)
            {
                param = leagueEnum == enums.League.Bronze ? 
                    enums.League.InPlacement.ToString() : string.Format("{0}{1}", (enums.League)league, placementParam);
            }
            else if (rankUp)
            {
                // On a normal rank-up the parameter names the league whose numeric value is one
                // below, so the enum's consecutive ordering matters. Bronze instead uses
                // InPlacement.
                bool bronzePlacementRankUp = leagueEnum == enums.League.Bronze;
                param = bronzePlacementRankUp ?
                    enums.League.InPlacement.ToString() : ((enums.League)(league - 1)).ToString();
            }
            var anim = GetComponent<Animator>();
            anim.SetBool(param, true);
            anim.SetBool("RankUp", rankUp);
        }
    }
}
