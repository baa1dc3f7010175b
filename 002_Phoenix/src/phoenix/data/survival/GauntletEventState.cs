using phoenix.data.events;
using phoenix.data.survival.messages;
using solnerex.core.session;

namespace phoenix.data.survival
{
    /// <summary>
    /// The player's gauntlet (survival run) from the run's messages: registering while there is no run (a deck picked
    /// begins one), in progress while the run's status is SurvivalInProgress.
    /// </summary>
    public class GauntletEventState : EventState
    {
        public GauntletEventState()
        {
            State = EventStatus.Registering;
        }

        public override int TotalLives
        {
            // Always zero for a gauntlet.
            get { return 0; }
        }

        public override void AddListeners(SessionProvider session)
        {
            session.AddListener<SurvivalModeStatus>(handleStatus);
            session.AddListener<SurvivalModeProgress>(handleProgress);
        }

        public override void RemoveListeners(SessionProvider session)
        {
            session.RemoveListener<SurvivalModeStatus>(handleStatus);
            session.RemoveListener<SurvivalModeProgress>(handleProgress);
        }

        private void handleStatus(SurvivalModeStatus msg)
        {
            setState(msg.Status);
        }

        private void handleProgress(SurvivalModeProgress msg)
        {
            // Progress and status messages set the state by the same rule.
            setState(msg.NewStatus);
        }

        private void setState(SurvivalStatus status)
        {
            // Any status other than SurvivalInProgress, including null, counts as Registering.
            State = status is SurvivalInProgress ? EventStatus.InProgress : EventStatus.Registering;
        }
    }
}
