/*
 * Sets the sibling AnimatedBlend to 1 while the current selection offer is an entity-list
 * selection and the command queue is inactive, and to 0 otherwise. Update compares both inputs
 * with cached copies each frame, so the blend is only rewritten on a change.
 */
using solnerex.core;
using solnerex.core.commands;
using solnerex.core.match.selection;
using phoenix.animation;
using UnityEngine;

namespace phoenix.match.animation
{
    [RequireComponent(typeof(AnimatedBlend))]
    class AnimateWithEntitySelection : MonoBehaviour
    {
        private AnimatedBlend blender;

        private ISelectionRoot cachedOffer;
        private CommandQueue commandQueue;
        /// <summary>
        /// Starts false, so if the queue is inactive and the offer is null on the first frame,
        /// nothing is marked dirty and the blend keeps its initial value.
        /// </summary>
        private bool commandQueueActiveState;

        private Selection selection;

        private void Start()
        {
            blender = GetComponent<AnimatedBlend>();
            // Start must resolve these before Update reads them.
            Finder.FindOrThrow(out selection);
            Finder.FindOrThrow(out commandQueue);
        }

        private void Update()
        {
            bool isDirty = false;
            if (selection.CurrentOffer != cachedOffer)
            {
                cachedOffer = selection.CurrentOffer;
                isDirty = true;
            }

            if (commandQueueActiveState != commandQueue.Active)
            {
                commandQueueActiveState = commandQueue.Active;
                isDirty = true;
            }

            if (isDirty)
            {
                dirtyUpdate();
            }
        }

        private void dirtyUpdate()
        {
            var entityListSelect = selection.CurrentOffer as IEntityListSelection;
            // For example, an entity-list offer while the queue is active gives false, so the
            // blend becomes 0.
            var shouldShow = (entityListSelect != null) && commandQueue.Active == false;
            var unclampedResult = shouldShow ? 1.0f : 0.0f;
            blender.BlendAmount = unclampedResult;
        }
    }
}
