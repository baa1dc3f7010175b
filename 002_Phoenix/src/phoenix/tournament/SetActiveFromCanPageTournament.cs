/*
 * Shows or hides the page-left and page-right UI element sets depending on whether the tournament
 * shown by UpdateTournamentBuyInDataFromSelected can page in each direction. Start hides both
 * sets, Update does nothing until that component reports Initialized, and afterwards each set is
 * toggled only when its answer changes.
 */
using UnityEngine;

namespace phoenix.tournament
{
    /// <summary>
    /// An On_Select event is expected to select a new tournament triggering UpdateTournamentBuyInDataFromSelected to fire.
    /// This class will check to see if the selected tournament can page in either direction and update the appropriate UI elements (verts) 
    /// </summary>
    public class SetActiveFromCanPageTournament : MonoBehaviour
    {
        [SerializeField]
        private GameObject[] itemsActiveForCanDecrement;

        [SerializeField]
        private GameObject[] itemsActiveForCanIncrement;

        [SerializeField]
        private UpdateTournamentBuyInDataFromSelected handleDisplayedTournamentData;

        private bool cachedCanDecrement;
        private bool cachedCanIncrement;

        /// <summary>
        /// False until the first Update after the data is ready, forcing both sets to be applied
        /// once regardless of the cached values.
        /// </summary>
        private bool initialized;

        private void Start()
        {
            updateActiveItems(false, itemsActiveForCanDecrement);
            updateActiveItems(false, itemsActiveForCanIncrement);
        }

        private void Update()
        {
            if (handleDisplayedTournamentData.Initialized)
            {
                bool canDecrement = handleDisplayedTournamentData.CanPageLeft();

                // Example: cached false and CanPageLeft now true, so the decrement items are
                // activated and the cache updated; next frame, still true, nothing is touched.
                if (cachedCanDecrement != canDecrement || !initialized)
                {
                    cachedCanDecrement = canDecrement;
                    updateActiveItems(canDecrement, itemsActiveForCanDecrement);
                }

                bool canIncrement = handleDisplayedTournamentData.CanPageRight();

                if (cachedCanIncrement != canIncrement || !initialized)
                {
                    cachedCanIncrement = canIncrement;
                    updateActiveItems(canIncrement, itemsActiveForCanIncrement);
                }

                if (!initialized)
                {
                    initialized = true;
                }
            }
        }

        private void updateActiveItems(bool itemsActive, GameObject[] itemsToSet)
        {
            foreach (GameObject go in itemsToSet)
            {
                go.SetActive(itemsActive);
            }
        }
    }
}
