/*
 * On Start, reads both players' premium-avatar status from the match animation data once and
 * writes each to its own bool parameter on the animator; later changes to either avatar are not
 * reflected.
 */
using phoenix.match.data;
using UnityEngine;
using solnerex.core;

namespace phoenix.match.animation {
    /// <summary>
    /// A static view which animates the Mulligan phase "Versus Clash" animation
    /// </summary>
    public class AnimateMulliganVersusClash : MonoBehaviour {

        /// <summary>
        /// Assigned in the inspector rather than fetched with GetComponent, so it may live on
        /// another object.
        /// </summary>
        [SerializeField, Tooltip("The animator which controls the mulligan versus clash state.")]
        Animator animator;

        [SerializeField, Tooltip("The anim param for the player one avatar premium status.")]
        string playerOnePremiumParam = "IsPremiumP1";

        [SerializeField, Tooltip("The anim param for the player two avatar premium status.")]
        string playerTwoPremiumParam = "IsPremiumP2";

        void Start() {
            AnimationMatchData match = Finder.FindOrThrow<AnimationMatchData>();
            animator.SetBool(playerOnePremiumParam, match.Player1Entity.IsUsingPremiumAvatar());
            animator.SetBool(playerTwoPremiumParam, match.Player2Entity.IsUsingPremiumAvatar());
        }
    }
}
