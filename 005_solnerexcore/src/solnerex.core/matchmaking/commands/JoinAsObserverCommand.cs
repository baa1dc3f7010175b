/*
 * Sends an ObservePlayer request over the session and waits for either MatchFound or
 * ObservePlayerFailed. On success the command only completes: the MatchFound itself is not kept
 * here, and ErrorMsg stays null. On failure it records the request's ErrorInfo for Status() and
 * picks a text to show.
 */
using System.Collections;
using solnerex.core.account;
using solnerex.core.commands;
using solnerex.core.localization;
using solnerex.core.matchmaking.messages.incoming;
using solnerex.core.matchmaking.messages.outgoing;
using solnerex.core.session;
using solnerex.core.session.commands;

namespace solnerex.core.matchmaking.commands
{
    /// Asks to watch a player's game and waits for the server to put us in it; fails with the server's reason.
    public class JoinAsObserverCommand : Command, IFailable
    {
        public const string FailedKey = "observe.error.failed";

        private readonly AccountID accountToObserve;
        /// <summary>
        /// Stays NONE unless the request fails, so Status() reports success for a command that has
        /// not run yet.
        /// </summary>
        private ErrorInfo error = ErrorInfo.NONE;

        public JoinAsObserverCommand(AccountID accountToObserve)
        {
            this.accountToObserve = accountToObserve;
        }

        public LocalizableText ErrorMsg { get; private set; }

        protected override IEnumerator execute()
        {
            var request = new WriteToSessionAndAwaitResponse<MatchFound, ObservePlayerFailed>(
                Finder.FindOrThrow<SessionProvider>(), new ObservePlayer(accountToObserve));
            yield return request;

            if (!request.ErrorInfo.Succeeded)
            {
                error = request.ErrorInfo;
                // Uses the server's reason only when an ObservePlayerFailed arrived with a reason
                // key. Otherwise, for example when the failure response is missing or has no
                // reason, it falls back to the generic FailedKey text.
                ErrorMsg = request.FailureResponse != null && request.FailureResponse.ReasonID != null
                    ? request.FailureResponse.Reason
                    : new LocalizableText(FailedKey);
            }
        }

        public ErrorInfo Status()
        {
            return error;
        }

        /// <summary>
        /// Explicit implementation that exposes the base Command's Completed through IFailable.
        /// </summary>
        bool IFailable.Completed
        {
            get { return Completed; }
        }
    }
}
