using System.Linq;
using solnerex.core;
using solnerex.core.input.compositeModule;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace phoenix.tournament
{
    public class SetTourneyBuyInDisplayStatusFromEvents : MonoBehaviour
    {
        [SerializeField] private GameObject tournamentDisplayRoot;
        [SerializeField] private GameObject buyinDialogContents;
        [SerializeField] private UpdateTournamentBuyInDataFromSelected handleDisplayedTournamentData;
        [SerializeField] private TournamentBuyInCanPageController buyinPageController;

        private bool dialogEnabled;

        public bool DialogEnabled => dialogEnabled;
        public void Event_BuyInEnabled()
        {
            dialogEnabled = true;
        }

        public void Event_BuyInDisabled()
        {
            dialogEnabled = false;
            // While the buy-in data is uninitialized, the display root keeps its current active
            // state.
            if (handleDisplayedTournamentData.Initialized)
            {
                tournamentDisplayRoot.SetActive(false);
            }
        }

        public void Event_PageTourney(int increment)
        {
            handleDisplayedTournamentData.CurrentlyDisplayedTournamentIndex += increment;
            buyinPageController.UpdateControllerCues();

            //in case paging occurred from a dpad pressed state, we have to reselect do not open the prompt.
            var firstValid = buyinDialogContents.GetComponentsInChildren<Selectable>()
            .FirstOrDefault(s => s != null && s.interactable && s.IsActive());

            // If we found it, make sure it's selected and we've got a valid return
            if (firstValid != null)
            {
                EventSystem.current.SelectIfAllowed(firstValid);            
            }
        }
    }
}
