/*
 * Lets the player report the current match opponent's name. Event_SendReport runs a
 * ReportUsernameCommand and passes this component, so the command can set ReportedUserThisSession
 * after the player confirms. The button's Up and Disabled animator values and its interactable
 * state follow that flag, but they are refreshed only in OnEnable.
 */
using solnerex.core;
using solnerex.core.commands;
using solnerex.core.data.composition;
using phoenix.data;
using UnityEngine;
using UnityEngine.UI;

namespace phoenix.UI.reportUsername
{
	public class ReportMatchOpponentUsernameOnSelect: MonoBehaviour
    {
        [SerializeField]
        private Animator buttonAnimator;
        [SerializeField]
        private Selectable selectable;

        private const string upParamName = "Up";
        private const string disabledParamName = "Disabled";
        [SerializeField]
        private string feedbackToken = string.Empty;
        private CurrentMatch currentMatch;

        public bool ReportedUserThisSession;

		void Start()
	    {
			currentMatch = Finder.FindOrThrow<CurrentMatch>();
	    }

        void OnEnable()
        {
            // OnEnable runs before Start, which works here because only the flag is read.
            setInteractableStatus();
        }

        private void setInteractableStatus()
        {
            buttonAnimator.SetBool(upParamName, !ReportedUserThisSession);
            buttonAnimator.SetBool(disabledParamName, ReportedUserThisSession);
            selectable.interactable = !ReportedUserThisSession;
        }

        public void Event_SendReport()
        {
            string reportedMatchName = currentMatch.OpponentName;
            // An empty OpponentName falls back to the name on player 2's data, the same player
            // whose account ID is reported.
            if (string.IsNullOrEmpty(currentMatch.OpponentName))
            {
                reportedMatchName = currentMatch.AnimationEntities.Player2.Player.GetOne<NameLookup>().Name;
            }
            // The flag set by the command shows on the button only at the next OnEnable.
            CommandUtil.Execute(new ReportUsernameCommand(reportedMatchName, currentMatch.Player2AccountID, feedbackToken, this));
        }

    }
}
