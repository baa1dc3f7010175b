/*
 * Lets each child preview button play its animation on the playmat's animator, one animation at a
 * time. Start collects the child TotemPreviewButton components, including inactive ones, and takes
 * the first Animator under the scene's TotemPreviewSelect playmat object. It then gives each
 * button a click listener that passes on that button's AnimatorTrigger name. PreviewButtonClick
 * sets that name as an animator bool and raises the shared isAnimating flag, which blocks further
 * clicks.
 */
using solnerex.core.archetypes;
using phoenix.command;
using phoenix.commerce;
using phoenix.data.context;
using phoenix.enums;
using phoenix.rewards;
using UnityEngine;
using UnityEngine.UI;
namespace phoenix.totems
{
    class TotemPreviewButtonManager : MonoBehaviour
    {
        public bool isAnimating = false;

        private TotemPreviewButton[] previewButtons;
        private Animator animator;

        void Start()
        {
            previewButtons = GetComponentsInChildren<TotemPreviewButton>(true);
            // FindOrThrow makes a scene without a TotemPreviewSelect fail here, not later on a
            // click.
            var tps = solnerex.core.Finder.FindOrThrow<TotemPreviewSelect>();
            animator = tps.PlaymatArchetypeObject.GetComponentInChildren<Animator>();
            // With no animator, no listeners are added and no hideOnStart objects are hidden, so
            // every button stays inert.
            if (animator != null)
            {
                foreach (TotemPreviewButton button in previewButtons)
                {
                    // Copying the trigger into a local gives each lambda its own button's value.
                    var powerHit = button.AnimatorTrigger;
                    button.PreviewButton.onClick.AddListener(() => PreviewButtonClick(powerHit));
                    if (button.hideOnStart != null)
                    {
                        button.hideOnStart.SetActive(false);
                    }
                }
            }
        }

        public void PreviewButtonClick(string animatorTrigger)
        {
            // While isAnimating is true, clicks are ignored; this method sets it but never clears
            // it, so it must be reset from elsewhere.
            if (!isAnimating)
            {
                isAnimating = true;
                // Despite the parameter name, this drives an animator bool parameter, not a
                // trigger.
                animator.SetBool(animatorTrigger, true);
            }
        }
    }
}
