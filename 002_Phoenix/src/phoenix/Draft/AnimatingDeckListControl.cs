/*
 * Sets a bool on the deck list animator whenever the subscribed GameModeData changes: IsForge for
 * Forge mode, IsDraft for every other mode.
 */
using solnerex.core;
using phoenix.data;
using phoenix.enums;
using UnityEngine;
namespace phoenix.Draft
{
    internal class AnimatingDeckListControl : Subscriber<GameModeData>
        {
            [SerializeField] private Animator deckListAnimator;
            private static readonly int DraftParam = Animator.StringToHash("IsDraft");
            private static readonly int ForgeParam = Animator.StringToHash("IsForge");

            protected override void modelChanged()
            {
                // Forge returns early so IsDraft is not also set; this class never sets either
                // bool back to false.
                if (model.Mode == GameModes.Forge)
                {
                    deckListAnimator.SetBool(ForgeParam, true);
                    return;
                }

                deckListAnimator.SetBool(DraftParam, true);
            }
        }
}
