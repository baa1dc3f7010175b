/*
 * Moves carousel items toward their layout slots whenever the layout's SelectedIndex changes. Each
 * change starts a coroutine that, every frame, moves each item in PackItems toward the layout
 * transform at its index, stopping after a frame in which no item moved. Input handlers read
 * ItemsInMotion to block scrolling and opening while items travel, and HandlePackInput refreshes
 * its display when it changes. Items further than maxDistanceFromSelectedVisible from the
 * selection are deactivated.
 */
using System.Collections;
using phoenix.layout;
using UnityEngine;

namespace phoenix.commerce.openPackDisplay
{
    public class PositionPackItems : MonoBehaviour
    {
        public bool ItemsInMotion { get; private set; }

        [SerializeField]
        private ContextAndDepthArcLayoutArea layoutArea;
        [SerializeField]
        private InstantiatePackItems packItemsCreator;
        [SerializeField]
        [Tooltip("How far away from the selected index an item is and will still be visible")]
        private int maxDistanceFromSelectedVisible;
        [SerializeField]
        private float itemSpeed = 1500;
        [SerializeField]
        [Tooltip("How fast should the packs move from their current position to the destination")]
        private float packMoveTimeDuration = .2f;
        private const float maxPerFrameChangeAmount = .01f;
        /// <summary>
        /// Until the first pass completes, items snap straight to their slots instead of easing.
        /// </summary>
        private bool initiallySet = false;

        /// <summary>
        /// Starts at -1 so the first Update always positions the items.
        /// </summary>
        private int cachedSelectedIndex = -1;

        private void Update()
        {
            if (cachedSelectedIndex != layoutArea.SelectedIndex)
            {
                cachedSelectedIndex = layoutArea.SelectedIndex;
                StartCoroutine(positionPacks());
            }
        }

        private IEnumerator positionPacks()
        {
            float startTime = Time.time;
            ItemsInMotion = true;

            float elapsedTime = 0;
            float percentComplete = 0;
            float changePerFrameAmount = 0;
            float currentSpeed = 0;
            Vector3 currentPosition = Vector3.zero;
            Vector3 targetPosition = Vector3.zero;

            while (ItemsInMotion)
            {
                // Speed grows with elapsed time. Because percentComplete is computed before
                // elapsedTime grows, the first frame moves nothing. Example: duration .2 and
                // elapsed .1 give percent .5, change .005 and speed 1500 × .005 = 7.5 units that
                // frame.
                percentComplete = (elapsedTime) / packMoveTimeDuration;
                changePerFrameAmount = maxPerFrameChangeAmount * percentComplete;
                elapsedTime += Time.deltaTime;
                currentSpeed = itemSpeed * changePerFrameAmount;
                bool anyItemMoving = false;

                for (int i = 0; i < packItemsCreator.PackItems.Count; i++)
                {
                    GameObject packItem = packItemsCreator.PackItems[i];
                    LocalTransform itemTransfrom = getLayoutTransform(i);
                    currentPosition = packItem.transform.localPosition;
                    targetPosition = Vector3.Lerp(itemTransfrom.position, packItem.transform.position, 0);
                    packItem.transform.localPosition = initiallySet ? Vector3.MoveTowards(currentPosition, targetPosition, currentSpeed) : targetPosition;
                    // ItemsInMotion takes this flag at the last item, so the loop ends after a
                    // frame in which no item changed position.
                    anyItemMoving |= (targetPosition - currentPosition) != Vector3.zero;

                    if (i == packItemsCreator.PackItems.Count - 1)
                    {
                        ItemsInMotion = anyItemMoving;
                    }

                    if (ItemsInMotion)
                    {
                        int packItemIndex = packItem.GetComponent<HandlePackInput>().ItemIndex;

                        // Example: selection 5 with max distance 2 keeps indices 3 to 7 active.
                        if (packItemIndex > layoutArea.SelectedIndex + maxDistanceFromSelectedVisible ||
                            packItemIndex < layoutArea.SelectedIndex - maxDistanceFromSelectedVisible)
                        {
                            packItem.gameObject.SetActive(false);
                        }
                        else
                        {
                            packItem.gameObject.SetActive(true);
                        }
                    }
                }

                if (!initiallySet)
                {
                    initiallySet = true;
                }

                yield return null;
            }
        }

        private LocalTransform getLayoutTransform(int index)
        {
            // Indices beyond the layout's transform count reuse the last slot.
            int clampedLayoutIndex = Mathf.Clamp(index, 0, layoutArea.Transforms.Count - 1);
            return layoutArea.Transforms[clampedLayoutIndex];
        }
    }
}
