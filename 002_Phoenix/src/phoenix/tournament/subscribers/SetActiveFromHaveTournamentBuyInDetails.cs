/*
 * Mirrors the details renderer's HasDetails flag onto a set of objects, polling it every frame.
 * The objects are toggled only when the flag changes.
 */
using UnityEngine;

namespace phoenix.tournament.subscribers
{
    /// <summary>
    /// Activates objects while the buy-in details renderer has details to show.
    /// </summary>
    public class SetActiveFromHaveTournamentBuyInDetails : MonoBehaviour
    {
        [SerializeField]
        [TooltipAttribute("The renderer which handles the tournament buy in details.")]
        private TournamentBuyInDetailsRenderer detailsRenderer;

        /// <summary>
        /// Starts false, so the objects keep their scene state until details first appear.
        /// </summary>
        private bool cachedHasBuyInDetails;

        [SerializeField]
        [TooltipAttribute("The objects to set active or inactive.")]
        private GameObject[] objectsToSetActive = new GameObject[0];

        private void Update()
        {
            // A missing renderer counts as having no details.
            bool hasBuyInDetails = detailsRenderer != null && detailsRenderer.HasDetails;
            if (hasBuyInDetails != cachedHasBuyInDetails)
            {
                foreach (var item in objectsToSetActive)
                {
                    if (item == null)
                    {
                        // Null entries are logged each time the flag flips, not once.
                        Debug.LogWarningFormat("Missing serialized object in {0} on {1}", GetType().Name, gameObject.name);
                    }
                    else
                    {
                        item.SetActive(hasBuyInDetails);
                    }
                }
                cachedHasBuyInDetails = hasBuyInDetails;
            }
        }
    }
}
