/*
 * Exposes one Animator bool, named P1AreaOn by default, as a read-write property, so other
 * components can turn the first player's area highlight on and off.
 */
using solnerex.core;
using solnerex.core.commands;
using solnerex.core.data.composition;
using solnerex.core.match;
using solnerex.core.match.selection;
using UnityEngine;


using phoenix.attributes;
using solnerex.core.match;
using phoenix.advancedCampaign;

namespace phoenix
{
    public class PlaymatAreaHinter : MonoBehaviour
    {
        [SerializeField]
        Animator animator;

        int player1AreaParamHash;
        [SerializeField]
        string player1AreaParamName = "P1AreaOn";

        void Start()
        {
            if (animator == null)
            {
                // The property needs Start to have run, since it uses the Animator and hash set
                // here.
                animator = GetComponent<Animator>();
            }
            player1AreaParamHash = Animator.StringToHash(player1AreaParamName);
        }

        public bool Player1AreaHighlighted
        {
            get { return animator.GetBool(player1AreaParamHash); }
            set { animator.SetBool(player1AreaParamHash, value); }
        }
    }
}
