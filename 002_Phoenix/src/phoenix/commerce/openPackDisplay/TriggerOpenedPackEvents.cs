/*
 * Relays animation events to the Animator of the most recently created animated pack, which
 * CreateAndSetAnimatedPack supplies, firing Rotate and switching Tint on or off.
 */
using UnityEngine;

namespace phoenix.commerce.openPackDisplay
{
    public class TriggerOpenedPackEvents : MonoBehaviour
    {
        private Animator packAnimator;
        private const string rotateParamName = "Rotate";
        private const string tintParamName = "Tint";

        public void SetAnimator(Animator animator)
        {
            packAnimator = animator;
        }

        public void Event_RotateOpenedPack()
        {
            // Each event is dropped when no animator has been set, when its object has been
            // destroyed (which Unity's null check catches), or when it is inactive in the
            // hierarchy.
            if (packAnimator != null && packAnimator.gameObject.activeInHierarchy)
            {
                packAnimator.SetTrigger(rotateParamName);
            }
        }

        public void Event_EnablePackTint()
        {
            if (packAnimator != null && packAnimator.gameObject.activeInHierarchy)
            {
                packAnimator.SetBool(tintParamName, true);
            }
        }

        public void Event_DisablePackTint()
        {
            if (packAnimator != null && packAnimator.gameObject.activeInHierarchy)
            {
                packAnimator.SetBool(tintParamName, false);
            }
        }
    }
}
