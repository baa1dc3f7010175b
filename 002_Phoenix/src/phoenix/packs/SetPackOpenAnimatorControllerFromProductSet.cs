/*
 * Swaps the open-pack Animator's controller to match the set of the selected carousel item. Start
 * maps set numbers to controllers. On each selection change, Update looks up the selected item's
 * ProductData set number and assigns the matching controller.
 */
using System.Collections.Generic;
using solnerex.core;
using solnerex.core.data.composition;
using phoenix.commerce.openPackDisplay;
using phoenix.layout;
using UnityEngine;

namespace phoenix.packs
{
    public class SetPackOpenAnimatorControllerFromProductSet : MonoBehaviour
    {
        [SerializeField]
        private ContextAndDepthArcLayoutArea layout;
        [SerializeField]
        private InstantiatePackItems packItemsCreator;
        [SerializeField]
        private Animator openPackAnimator;
        [SerializeField]
        private PackOpeningAnimator[] animators;

        private Dictionary<int, RuntimeAnimatorController> setToAnimatorLookup;
        /// <summary>
        /// Keeps Update idle until Start has built the lookup.
        /// </summary>
        private bool initialized = false;
        private int cachedSelectedIndex = -1;

        private void Start()
        {
            setToAnimatorLookup = new Dictionary<int, RuntimeAnimatorController>();
            foreach(PackOpeningAnimator item in animators)
            {
                setToAnimatorLookup.Add(item.SetNumber, item.AnimatorController);
            }

            initialized = true;
        }

        private void Update()
        {
            if (initialized && cachedSelectedIndex != layout.SelectedIndex)
            {
                cachedSelectedIndex = layout.SelectedIndex;

                // SelectedIndex must be a valid index into PackItems, whose order matches the
                // layout.
                int selectedSetNumber = packItemsCreator.PackItems[cachedSelectedIndex].GetComponent<SubscriptionProvider>().Data.GetOne<ProductData>().SetNumber;
                if (setToAnimatorLookup.ContainsKey(selectedSetNumber))
                {
                    openPackAnimator.runtimeAnimatorController = setToAnimatorLookup[selectedSetNumber];
                }
                else
                {
                    // Sets without an entry use the controller keyed 1, so animators must include
                    // set number 1 or this throws KeyNotFoundException.
                    openPackAnimator.runtimeAnimatorController = setToAnimatorLookup[1];
                }
            }
        }
    }
}
