/*
 * Base event state that follows one draft through session messages. Subclasses accept or reject
 * states in handleDraftState. The first accepted state's id is latched in DraftId and its state in
 * CurrentState, and later updates for that id go through handleDraftState again. A DraftEnded for
 * that id clears both and calls handleDraftEnded. AddListeners and RemoveListeners are sealed, so
 * these three handlers are always paired with the subclass's own hooks.
 */
using solnerex.core.draft;
using solnerex.core.draft.messages.incoming;
using solnerex.core.ids;
using solnerex.core.session;
using phoenix.data.draft.messages;
using phoenix.data.events;

namespace phoenix.Draft
{
    public abstract class DraftEvent : EventState
    {
        public DraftEntryID DraftId { get; private set; }
        public PhoenixDraftState CurrentState { get; private set; }

        public sealed override void AddListeners(SessionProvider session)
        {
            session.AddListener<ActiveDrafts>(handleResponse);
            session.AddListener<DraftEnded>(handleResponse);
            session.AddListener<DraftStateUpdated>(handleResponse);
            addListeners(session);
        }

        private void handleResponse(DraftEnded evt)
        {
            if (evt.InstanceID == DraftId)
            {
                DraftId = null;
                CurrentState = null;
                handleDraftEnded();
            }
        }

        private void handleResponse(DraftStateUpdated evt)
        {
            // While no draft is tracked, any update the subclass accepts starts tracking it.
            if (DraftId == null && handleDraftState((PhoenixDraftState)evt.State))
            {
                CurrentState = (PhoenixDraftState)evt.State;
                DraftId = evt.InstanceID;
            }
            else if (evt.InstanceID == DraftId)
            {
                // The subclass sees the new state while CurrentState still holds the previous one.
                handleDraftState((PhoenixDraftState)evt.State);
                CurrentState = (PhoenixDraftState)evt.State;
            }
        }

        public sealed override void RemoveListeners(SessionProvider session)
        {
            session.RemoveListener<ActiveDrafts>(handleResponse);
            session.RemoveListener<DraftEnded>(handleResponse);
            session.RemoveListener<DraftStateUpdated>(handleResponse);
            removeListeners(session);
        }

        private void handleResponse(ActiveDrafts msg)
        {
            // handleDraftState runs on each listed state until one returns true; that draft
            // replaces any currently tracked one.
            foreach (var draft in msg.States)
                if (handleDraftState((PhoenixDraftState)draft.Value))
                {
                    DraftId = draft.Key;
                    CurrentState = (PhoenixDraftState)draft.Value;
                    break;
                }
        }

        public abstract void addListeners(SessionProvider session);
        public abstract void removeListeners(SessionProvider session);
        protected abstract bool handleDraftState(PhoenixDraftState state);
        protected abstract void handleDraftEnded();
    }
}
