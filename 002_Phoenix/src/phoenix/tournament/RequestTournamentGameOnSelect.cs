using System.Collections;
using solnerex.core;
using solnerex.core.matchmaking;
using solnerex.core.session;
using phoenix.tournament.command;
using phoenix.tournament.data;
using phoenix.UI.prompt;
using phoenix.UI.prompt.commands;
using phoenix.UI.prompt.prompts;
using UnityEngine;
using UnityEngine.UI;

namespace phoenix.tournament
{
    /// <summary>
    /// Coupled to the animator on a given tournament prefab
    /// This class uses the AsyncTournametnStart and sets the appropriate trigger to play an animation when showing next screen.
    /// </summary>
    public class RequestTournamentGameOnSelect : Subscriber<TournamentProgressData>
    {
        [SerializeField]
        private Animator uiElementsAnimator;

        private solnerex.core.session.SessionProvider session;

        private const string openTriggerParamName = "Open";
        private MatchmakingProvider matchmakingProvider;
        private Button button;
        private State cachedMatchmakingCurrent;
        private Statuses cachedMatchmakingStatus;

        /// <summary>
        /// The error listener is registered here and removed in onDestroy through the same session,
        /// so onDestroy relies on start having run.
        /// </summary>
        protected override void start()
        {
            base.start();
            matchmakingProvider = Finder.FindOrThrow<MatchmakingProvider>();
            session = Finder.FindOrThrow<SessionProvider>();
            session.AddListener<StartAsyncTournamentGameError>(handleError);
            button = GetComponent<Button>();
        }

        protected override void update()
        {
            base.update();
            // guard against the case that the user tries to continue/re-enter tournament game before opp is set.
            if (matchmakingProvider != null)
            {
                // Interactivity is recomputed only when the matchmaking entry instance or its
                // status has changed since the last frame.
                if (cachedMatchmakingCurrent != matchmakingProvider.Current
                    || (matchmakingProvider.Current != null && cachedMatchmakingStatus != matchmakingProvider.Current.Status))
                {
                    // The button is enabled when there is no current matchmaking entry, or when
                    // that entry has ended in Error or Complete. Any other status keeps it
                    // disabled so the player cannot re-enter while a request is pending.
                    cachedMatchmakingCurrent = matchmakingProvider.Current;
                    if (matchmakingProvider.Current != null)
                    {
                        cachedMatchmakingStatus = matchmakingProvider.Current.Status;
                    }

                    // matchmaking current is null when not reconnected.
                    // the status of error is determined by how the player wants the error handled. Usually they want to retry.
                    button.interactable = matchmakingProvider.Current == null ||
                        (matchmakingProvider.Current.Status == Statuses.Error
                        || matchmakingProvider.Current.Status == Statuses.Complete);
                }
            }
        }

        protected override void onDestroy()
        {
            base.onDestroy();
            session.RemoveListener<StartAsyncTournamentGameError>(handleError);
        }
		
        /// <summary>
        /// Once disabled, the button comes back only through showErrorThenShowUI or the update
        /// check on a matchmaking change.
        /// </summary>
        public void Event_RequestTournamentGame()
        {
            GetComponent<Button>().interactable = false; // won't be reset if they touch select deck.
            TournamentRunData runData = model.Composition.GetOne<TournamentRunData>();
            var deck = model.Deck;
            if (runData.AllowDeckSwitching)
            {
                //If we're switching, we should channel the player to the select deck instead of immediately entering with a deck that they've already seen.
                deck = null;
            }

            solnerex.core.commands.CommandUtil.Execute(new RequestTournamentGameCommand(model.EntryID, deck));
        }

        private void handleError(StartAsyncTournamentGameError msg)
        {
            StartCoroutine(showErrorThenShowUI(msg));
        }

        /// <summary>
        /// After the player dismisses the error prompt, the button is re-enabled and the animator's
        /// "Open" trigger fires to bring the UI back.
        /// </summary>
        private IEnumerator showErrorThenShowUI(StartAsyncTournamentGameError msg)
        {
            yield return new DisplayPhoenixPrompt(PhoenixModalScope.LoggedInSession, new OkPrompt(msg.Error));
            button.interactable = true;
            uiElementsAnimator.SetTrigger(openTriggerParamName);
        }
    }
}
