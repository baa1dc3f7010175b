using phoenix.data;
using phoenix.data.draft.messages;
using phoenix.data.events;
using phoenix.Draft;
using solnerex.core;
using solnerex.core.session;

namespace phoenix.events
{
    /// On an event's screen: tells whether the event shown is over with no reward to claim, and ends such an event when the screen is left.
    public class QuitNoRewardEventOnSceneTransition : Subscriber<GameModeData>
    {
        public bool EventCompletedWithNoRewards()
        {
            var draft = currentDraft();
            var claim = draft != null ? draft.CurrentState.CurrentSubState as ClaimingRewards : null;
            // A claim state with a null or empty reward list counts as over with nothing to claim.
            return claim != null && (claim.Rewards == null || claim.Rewards.Length == 0);
        }

        private DraftEvent currentDraft()
        {
            GameModeProvider modes;
            if (Model == null || !Finder.TryFind(out modes))
            {
                return null;
            }
            var draft = modes.GetStateForMode(Model.Mode) as DraftEvent;
            // A draft with no current state is treated as no draft.
            return draft != null && draft.CurrentState != null ? draft : null;
        }

        protected override void onDestroy()
        {
            SessionProvider session;
            if (EventCompletedWithNoRewards() && Finder.TryFind(out session))
            {
                // Claims the empty rewards of the draft on leaving the screen. Nothing is sent
                // without a session.
                session.Write(Outgoing.ClaimDraftRewards(currentDraft().DraftId));
            }
        }
    }
}
