/*
 * On each dirtyUpdate, sets the Flying and Unblockable animator bools from the card text keywords;
 * no other keyword is passed to the animator here.
 */
using solnerex.core;
using phoenix.data.Cards;
using phoenix.enums;
using UnityEngine;

namespace phoenix.match.animation.unit
{
    internal sealed class UnitAnimateKeywords : VersionedSubscriber<CardTextLookup>
    {
        private static readonly int Flying = Animator.StringToHash("Flying");
        private static readonly int Unblockable = Animator.StringToHash("Unblockable");

        private Animator animator;

        protected override void start()
        {
            animator = GetComponent<Animator>();
        }
        
        protected override void dirtyUpdate()
        {
            // Each keyword is checked on its own, so a card with both keywords sets both bools
            // true.
            animator.SetBool(Flying, model.Keywords.HasKeyword(Keywords.Flying));
            animator.SetBool(Unblockable, model.Keywords.HasKeyword(Keywords.Unblockable));
        }
    }
}
