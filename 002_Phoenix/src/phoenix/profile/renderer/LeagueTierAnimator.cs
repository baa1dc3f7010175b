/*
 * Chooses Animator bools for the tier display from league, tier rank and placement state. For an
 * ordinary ranked league the rank picks one tier state plus "TierUp". Right after placement,
 * "IsTierZero" is set, plus a "TierUpTo<rank>" step when the rank is positive. Master or
 * InPlacement without a just-completed placement sets nothing.
 */
using UnityEngine;
using phoenix.enums;

namespace phoenix.profile.renderer
{
    [RequireComponent(typeof(Animator))]
    class LeagueTierAnimator : MonoBehaviour
    {

        private const string tierUpToParamName = "TierUpTo";

        public void Run(phoenix.enums.League league, int rank, bool justCompletedPlacement)
        {
            if (league != phoenix.enums.League.Master && league != phoenix.enums.League.InPlacement && justCompletedPlacement == false)
            {
                // Rank 0 on the ordinary path shows no tier and only logs.
                if (rank != 0)
                {
                    string param;
                    // The bool names do not follow the rank numbers. Rank 3 maps to IsTierOne
                    // (IsTierZero for Bronze), 2 to IsTierThree, and 1 to IsTierTwo.
                    if (rank == 3)
                    {
                        param = league == phoenix.enums.League.Bronze ? "IsTierZero" : "IsTierOne";
                    }
                    else if (rank == 2)
                    {
                        param = "IsTierThree";
                    }
                    else if (rank == 1)
                    {
                        param = "IsTierTwo";
                    }
                    else
                    {
                        // Any rank outside 0 to 3, including negatives, throws here.
                        throw new System.NotSupportedException("Cannnot display tier rank " + rank);
                    }

                    var anim = GetComponent<Animator>();
                    anim.SetBool(param, true);
                    anim.SetBool("TierUp", true);
                }
                else
                {
                    Debug.LogFormat("Tier rank is {0}, not displaying tier.", rank);
                }
            }
            else if(justCompletedPlacement)
            {
                var anim = GetComponent<Animator>();
                anim.SetBool("IsTierZero", true);
                if (rank > 0)
                {
                    // For example, rank 2 sets "TierUpTo2" together with "TierUp".
                    var param = string.Format("{0}{1}", tierUpToParamName, rank);
                    anim.SetBool(param, true);
                    anim.SetBool("TierUp", true);
                }
            }
        }
    }
}
