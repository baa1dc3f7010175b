/*
 * Base command that sends one reward-claim request to the session and waits for the reply. execute
 * gets its message from the subclass's getClaimRequest, writes it through
 * WriteToSessionAndAwaitResponse, and yields until a reply arrives. On success the reply goes into
 * AvailableRewards. A session error or failure reply instead sets the error returned by Status.
 * Callers should read the result only after the command completes.
 */
using System;
using System.Collections;
using solnerex.core;
using solnerex.core.asynctournament.messages;
using solnerex.core.commands;
using solnerex.core.products;
using solnerex.core.session;
using solnerex.core.session.commands;

namespace phoenix.tournament.command
{
    public abstract class ClaimTournamentRewards<TRequest, TSuccess, TFailure> : Command, IFailable where TSuccess : IHasRewards where TFailure : IAsyncTournamentError
	{
		private ErrorInfo internalErrorInfo;

        protected ClaimTournamentRewards()
        {
            // Status reports NONE until a failure is recorded, including when success never
            // arrives.
            internalErrorInfo = ErrorInfo.NONE;
        }

		/// <summary>
		/// Stays null unless the response result is Success.
		/// </summary>
		public IHasRewards AvailableRewards { get; private set; }

		public ErrorInfo Status()
		{
			return this.internalErrorInfo;
		}

		private const int ServerClaimErrorCode = 1;
		private const string ClaimErrorLocKey = "tournament.error.invalid_entry.claim";
		private const string InvalidEntryLocKey = "tournament.error.invalid_entry";

        protected abstract TRequest getClaimRequest();

		protected override IEnumerator execute()
		{
            var requestAndWait = new WriteToSessionAndAwaitResponse<TSuccess, TFailure>(SessionProvider.Find(), getClaimRequest());

            yield return requestAndWait;

			// Any result other than the three cases listed leaves both AvailableRewards and Status
			// untouched.
			switch (requestAndWait.ResponseResult)
			{
                case SessionResponseResult.Success:
					this.AvailableRewards = requestAndWait.SuccessResponse;
					break;
                case SessionResponseResult.SessionError:
					this.internalErrorInfo = requestAndWait.ErrorInfo;
					break;
                case SessionResponseResult.UnexpectedResponseReceived:
					// A failure with ID "tournament.error.invalid_entry" is shown as the localized
					// claim-specific text. Any other failure uses the server's DisplayText as the
					// exception message.
					var message = requestAndWait.FailureResponse.Error.ID.Equals(InvalidEntryLocKey) 
						? L.LT(ClaimErrorLocKey) 
						: requestAndWait.FailureResponse.Error.DisplayText;
					this.internalErrorInfo = new ErrorInfo
					{
						Code = ServerClaimErrorCode,
						Exception = new Exception(message)
					};
					break;
			}
		}

        /// <summary>
        /// Explicit implementation that exposes the command's Completed state through IFailable.
        /// </summary>
        bool IFailable.Completed
        {
            get { return Completed; }
        }
	}
}
