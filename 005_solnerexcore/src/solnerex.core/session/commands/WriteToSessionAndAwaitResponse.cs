/*
 * A command that sends one request through the SessionProvider and ends once the first answer
 * settles ResponseResult. That answer is a matching TSuccess, a matching TFailure, a Disconnected
 * event, or Interrupted. Listeners are added before the write so no answer is missed, and answer
 * removes them after the first result and ignores every later one. Callers read ResponseResult,
 * ErrorInfo and the response that arrived after the command ends.
 */
using System;
using System.Collections;
using solnerex.core.commands;

namespace solnerex.core.session.commands
{
    /// Writes a request to the session and waits for its answer: a TSuccess, a TFailure (each, if a filter is given,
    /// one the filter accepts), the end of the session, or an interrupt (a timeout).
    public class WriteToSessionAndAwaitResponse<TSuccess, TFailure> : Command, IReceivesInterrupt
    {
        readonly SessionProvider session;
        readonly object request;
        readonly Func<TSuccess, bool> successFilter;
        readonly Func<TFailure, bool> failureFilter;

        public WriteToSessionAndAwaitResponse(SessionProvider session, object request, Func<TSuccess, bool> successFilter = null, Func<TFailure, bool> failureFilter = null)
        {
            this.session = session;
            this.request = request;
            this.successFilter = successFilter;
            this.failureFilter = failureFilter;
            ErrorInfo = ErrorInfo.NONE;
        }

        public SessionResponseResult ResponseResult { get; private set; }

        public TSuccess SuccessResponse { get; private set; }

        public TFailure FailureResponse { get; private set; }

        public ErrorInfo ErrorInfo { get; private set; }

        protected override IEnumerator execute()
        {
            // Without a live session the command ends at once as SessionError, with code 503 and
            // "No session.".
            if (session == null || !session.Initialized)
            {
                discarded(null);
                yield break;
            }
            session.AddListener<TSuccess>(succeeded);
            session.AddListener<TFailure>(failed);
            session.AddListener<SessionProvider.Disconnected>(discarded);
            session.Write(request);
            // Polls once a frame. Only a listener or Interrupted can move the result off Pending.
            while (ResponseResult == SessionResponseResult.Pending)
            {
                yield return null;
            }
        }

        public void Interrupted()
        {
            // A timeout becomes TIMED_OUT only if no answer came first.
            answer(SessionResponseResult.TIMED_OUT, ErrorInfo.TIMEOUT);
        }

        void succeeded(TSuccess response)
        {
            // A response the filter rejects leaves the command waiting for another.
            if (successFilter != null && !successFilter(response)) return;
            SuccessResponse = response;
            answer(SessionResponseResult.Success, ErrorInfo.NONE);
        }

        void failed(TFailure response)
        {
            if (failureFilter != null && !failureFilter(response)) return;
            FailureResponse = response;
            // A failure is recorded with code 1 and the failure type's name as the exception
            // message.
            answer(SessionResponseResult.UnexpectedResponseReceived, new ErrorInfo { Code = 1, Exception = new Exception(typeof(TFailure).Name) });
        }

        void discarded(SessionProvider.Disconnected disconnected)
        {
            var reason = disconnected != null ? "The session ended: " + disconnected.Reason : "No session.";
            answer(SessionResponseResult.SessionError, new ErrorInfo { Code = 503, Exception = new Exception(reason) });
        }

        void answer(SessionResponseResult result, ErrorInfo error)
        {
            // The first result wins, so a late reply or timeout cannot overwrite it.
            if (ResponseResult != SessionResponseResult.Pending) return;
            ResponseResult = result;
            ErrorInfo = error;
            if (session == null) return;
            session.RemoveListener<TSuccess>(succeeded);
            session.RemoveListener<TFailure>(failed);
            session.RemoveListener<SessionProvider.Disconnected>(discarded);
        }
    }
}
