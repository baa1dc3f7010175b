/*
 * At Start, activates every item in itemsToEnable when a TournamentSceneDataProvider can be found
 * and deactivates them otherwise; it is not checked again later.
 */
using solnerex.core;
using UnityEngine;

namespace phoenix.tournament
{
    public class SetActiveFromTournamentSceneProvider : MonoBehaviour
    {
        [SerializeField]
        private GameObject[] itemsToEnable;

        private void Start()
        {
            TournamentSceneDataProvider tournamentDataProvider = Finder.TryFind<TournamentSceneDataProvider>();
            foreach (GameObject item in itemsToEnable)
            {
                item.SetActive(tournamentDataProvider != null);
            }

        }
    }
}
