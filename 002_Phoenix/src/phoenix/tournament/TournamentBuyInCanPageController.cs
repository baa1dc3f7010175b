/*
 * Drives the left and right paging cues and events of the tournament buy-in view from the paging
 * state of the data source it is given. Start waits for that source to finish initializing before
 * showing any cue. PageEvent fires a direction's event only when paging that way is possible and
 * no page change is in progress.
 */
using UnityEngine;
using UnityEngine.Events;

namespace phoenix.tournament 
{

    class TournamentBuyInCanPageController : MonoBehaviour
    {
        [SerializeField]
        private GameObject controllerCueRight = null;
        [SerializeField]
        private GameObject controllerCueLeft = null;

        [SerializeField]
        private UpdateTournamentBuyInDataFromSelected handleDisplayedTournamentData;

        [SerializeField]
        private UnityEvent pageEventRight = new UnityEvent();
        [SerializeField]
        private UnityEvent pageEventLeft = new UnityEvent();

        /// <summary>
        /// Polls once per frame, because CanPageLeft and CanPageRight are only checked after the
        /// data source reports that it is initialized.
        /// </summary>
        private System.Collections.IEnumerator Start()
        {
            while (!handleDisplayedTournamentData.Initialized)
                yield return null;

            UpdateControllerCues();
        }

        public void PageEvent(bool isIncrement)
        {
            // Input is dropped, with no event, when paging that way is impossible or a page change
            // is already running.
            if (isIncrement && handleDisplayedTournamentData.CanPageRight() && !handleDisplayedTournamentData.IsPaging())
            {
                pageEventRight.Invoke();
            }
            else if (!isIncrement && handleDisplayedTournamentData.CanPageLeft() && !handleDisplayedTournamentData.IsPaging())
            {
                pageEventLeft.Invoke();
            }
        }

        /// <summary>
        /// Hides both cues and then shows each one whose direction can page, so both, one or
        /// neither can be visible.
        /// </summary>
        public void UpdateControllerCues()
        {
            controllerCueRight.SetActive(false);
            controllerCueLeft.SetActive(false);

            if (handleDisplayedTournamentData.CanPageRight())
            {
                controllerCueRight.SetActive(true);
            }

            if (handleDisplayedTournamentData.CanPageLeft())
            {
                controllerCueLeft.SetActive(true);
            }
        }
    }
}
