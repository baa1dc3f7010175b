/*
 * Sends a join request for a tournament, with the chosen currency and, if given, the deck and
 * totem from a deck-selection command. It waits for an AsyncTournamentJoined or
 * JoinAsyncTournamentError reply. Success leaves Status at NONE. A session error or a failure
 * reply records an ErrorInfo that callers read through Status after the command completes.
 */
using System;
using System.Collections;
using solnerex.core;
using solnerex.core.asynctournament.messages;
using solnerex.core.commands;
using solnerex.core.session;
using solnerex.core.session.commands;
using solnerex.core.tournament;
using phoenix.commerce;
using phoenix.matchmaking;

namespace phoenix.tournament.command
{
	public class JoinTournament : Command, IFailable
	{
		private ErrorInfo internalErrorInfo;

		private readonly TournamentID tournamentID;
        /// <summary>
        /// Null means no currency was chosen; it is sent as an empty string.
        /// </summary>
        private readonly CurrencyTypes? currencyType;
		/// <summary>
		/// Optional; when null, the join message carries null deck and totem IDs.
		/// </summary>
		private readonly SelectDeck selectDeckCmd;

        private const int JoinFailedErrorCode = 1;

		public JoinTournament(TournamentID tournamentID, CurrencyTypes? currencyType, SelectDeck selectDeckCmd = null)
		{
			this.tournamentID = tournamentID;
            this.currencyType = currencyType;
			this.selectDeckCmd = selectDeckCmd;
			internalErrorInfo = ErrorInfo.NONE;
		}

		public ErrorInfo Status()
		{
			return internalErrorInfo;
		}

		protected override IEnumerator execute()
		{
			// Reads SelectedDeck and SelectedTotem from the given command as they are now, so that
			// command should already have finished.
			var deckID = selectDeckCmd != null ? selectDeckCmd.SelectedDeck.DeckID : null;
			var totemID = selectDeckCmd != null ? selectDeckCmd.SelectedTotem : null;
            // An enum value is sent by its name, e.g. a value named Gold becomes "Gold".
            var currencyString = currencyType.HasValue ? currencyType.Value.ToString() : string.Empty;
            var joinAsyncTournamentMsg = new PhoenixJoinAsyncTournament(tournamentID, currencyString, deckID, totemID);
            
			var requestAndWait = new WriteToSessionAndAwaitResponse<AsyncTournamentJoined, JoinAsyncTournamentError>(SessionProvider.Find(), joinAsyncTournamentMsg);
			yield return requestAndWait;

			// Success needs no handling because a join returns no data that is kept here. Results
			// not listed leave the status unchanged.
			switch (requestAndWait.ResponseResult)
			{
                case SessionResponseResult.SessionError:
					internalErrorInfo = requestAndWait.ErrorInfo;
					break;
                case SessionResponseResult.UnexpectedResponseReceived:
					internalErrorInfo = new ErrorInfo
					{
						Code = JoinFailedErrorCode,
						Exception = new Exception((string)requestAndWait.FailureResponse.Error)
					};
					break;
			}
		}

        /// <summary>
        /// Exposes the command's Completed state through IFailable so callers can check it together
        /// with Status.
        /// </summary>
        bool IFailable.Completed
        {
            get { return Completed; }
        }
	}
}
