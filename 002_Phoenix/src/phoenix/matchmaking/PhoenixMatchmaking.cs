/*
 * Holds at most one active match request in Current and moves its State through statuses as the
 * session's messages arrive. RequestMatch only opens a request when none is active and the session
 * is initialized; a refusal returns a State already in Error and leaves Current alone. MatchFound
 * records the frame, and the game state that follows starts a coroutine which waits until a later
 * frame before turning Started into Matchmaking. Cancellation, rejection and disconnection release
 * Current so a new request can be made.
 */
using System;
using System.Collections;
using phoenix.match.notifications;
using solnerex.core;
using solnerex.core.match.messages;
using solnerex.core.matchmaking;
using solnerex.core.matchmaking.messages.incoming;
using solnerex.core.matchmaking.messages.outgoing;
using solnerex.core.session;

namespace phoenix.matchmaking
{
    /// Requests matches on the game server's session and moves the request on as the server answers: queued, in the
    /// queue, started when the match is found, matchmaking once its game's state has come (from the frame after the match
    /// was found: what waits on the request sees it started first), complete once the match has completed; refused (an
    /// error), cancelled, or lost with the session.
    public class PhoenixMatchmaking : IMatchmakingSource
    {
        readonly SessionProvider session;
        /// <summary>
        /// The frame of the last MatchFound, read by began so play cannot advance within that same
        /// frame.
        /// </summary>
        int foundFrame;

        public PhoenixMatchmaking(SessionProvider session)
        {
            this.session = session;
            // Each handler below is subscribed once here and then runs on its message from the
            // session.
            session.AddListener<MatchQueueEntered>(entered);
            session.AddListener<MatchQueueJoinFailed>(failed);
            session.AddListener<MatchRequestCancelled>(cancelled);
            session.AddListener<MatchRequestRejected>(rejected);
            session.AddListener<MatchFound>(found);
            session.AddListener<SerializedGameState>(began);
            session.AddListener<PhoenixGameCompleted>(completed);
            session.AddListener<SessionProvider.Disconnected>(disconnected);
        }

        public State Current { get; private set; }

        public State RequestMatch(IRequest request)
        {
            var state = new State(request);
            // A second request while one is active gets its own Error state back; Current stays
            // the earlier request and nothing is written.
            if (Current != null && Current.IsActive)
            {
                state.Status = Statuses.Error;
                state.Error = new ErrorInfo { Exception = new InvalidOperationException("A match is already requested.") };
                return state;
            }
            if (!session.Initialized)
            {
                state.Status = Statuses.Error;
                state.Error = new ErrorInfo { Exception = new InvalidOperationException("Not connected to the game server.") };
                return state;
            }
            // Current is set before the request is written, so replies that arrive later find it.
            Current = state;
            state.Status = Statuses.Queued;
            session.Write(request);
            return state;
        }

        public void CancelRequest()
        {
            if (Current == null || !Current.IsActive) return;
            // Only the outgoing message depends on the request type; the status changes when the
            // server answers with MatchRequestCancelled or MatchRequestRejected.
            var cancellable = Current.Request as ICancellableWargRequest;
            session.Write(cancellable != null ? cancellable.GetCancelMessage() : new CancelMatchRequest());
        }

        void entered(MatchQueueEntered message)
        {
            if (Current != null && Current.IsActive) Current.Status = Statuses.InQueue;
        }

        void failed(MatchQueueJoinFailed message)
        {
            if (Current == null || !Current.IsActive) return;
            // Error is filled before Status changes, so anything watching the status finds the
            // details there; a null Reason gives the generic text.
            Current.Error = new ErrorInfo { Code = message.Code, Exception = new Exception(message.Reason == null ? "The match request was refused." : message.Reason.DisplayText) };
            Current.Status = Statuses.Error;
        }

        void cancelled(MatchRequestCancelled message)
        {
            if (Current == null || !Current.IsActive) return;
            Current.Status = Statuses.Cancelled;
            Current = null;
        }

        void rejected(MatchRequestRejected message)
        {
            if (Current == null || !Current.IsActive) return;
            // Rejected is what tells a server rejection apart from a player cancel, since both end
            // as Cancelled.
            Current.Rejected = true;
            Current.Status = Statuses.Cancelled;
            Current = null;
        }

        void found(MatchFound message)
        {
            if (Current == null || !Current.IsActive) return;
            Current.Status = Statuses.Started;
            foundFrame = UnityEngine.Time.frameCount;
        }

        void began(SerializedGameState message)
        {
            // Only a Started request reacts, so a game state arriving later during Matchmaking
            // starts no second coroutine.
            if (Current != null && Current.Status == Statuses.Started) session.StartCoroutine(play(Current, foundFrame));
        }

        static IEnumerator play(State state, int foundFrame)
        {
            while (UnityEngine.Time.frameCount == foundFrame) yield return null;
            // Example: found and game state both at frame 100; the loop yields until frame 101,
            // then the status is rechecked, because a disconnect may have turned it to Error
            // meanwhile.
            if (state.Status == Statuses.Started) state.Status = Statuses.Matchmaking;
        }

        void completed(PhoenixGameCompleted message)
        {
            // Complete is reached only from Matchmaking, not straight from Started.
            if (Current != null && Current.Status == Statuses.Matchmaking) Current.Status = Statuses.Complete;
        }

        void disconnected(SessionProvider.Disconnected message)
        {
            if (Current == null) return;
            if (Current.IsActive)
            {
                Current.Error = new ErrorInfo { Exception = new Exception("The session ended: " + message.Reason) };
                Current.Status = Statuses.Error;
            }
            // Current is released even when already inactive, such as after an Error.
            Current = null;
        }
    }
}
