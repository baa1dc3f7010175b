/*
 * Each frame, shows the previous-page object unless on the first page and the next-page object
 * unless on the last page, and hides both when there is at most one page. It calls SetActive only
 * on the first frame or when a result changes.
 */
using UnityEngine;

namespace phoenix.store
{
    [RequireComponent(typeof(InstantiatePaginatedItemDisplay))]
    public class SetActiveFromCanPageInstantiatedItemDisplay : MonoBehaviour
    {
        [SerializeField]
        private GameObject decrementSelectable;

        [SerializeField]
        private GameObject incrementSelectable;

        private InstantiatePaginatedItemDisplay productArea;

        private bool canIncrement;
        private bool canDecrement;

        private bool cachedCanIncrement;
        private bool cachedCanDecrement;

        private bool initialized;

        private void Update()
        {
            if (productArea == null)
            {
                productArea = GetComponent<InstantiatePaginatedItemDisplay>();
            }

            canDecrement = productArea.CurrentPage != 0 && productArea.PagesLength > 1;
            // For example, with 3 pages on index 2, decrement is true and increment is false; with
            // 1 page, both are false.
            canIncrement = productArea.CurrentPage != (productArea.PagesLength - 1) && productArea.PagesLength > 1;

            if (!initialized || cachedCanDecrement != canDecrement)
            {
                cachedCanDecrement = canDecrement;
                decrementSelectable.SetActive(canDecrement);
            }

            if (!initialized || cachedCanIncrement != canIncrement)
            {
                cachedCanIncrement = canIncrement;
                incrementSelectable.SetActive(canIncrement);
            }

            if (!initialized)
            {
                initialized = true;
            }
        }
    }
}
