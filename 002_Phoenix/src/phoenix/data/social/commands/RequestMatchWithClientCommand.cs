/*
 * Challenges a friend to a match. The command subscribes to friend removal, then checks that the
 * opponent is a friend whose presence is Online. If so, it runs avatar choice and deck selection,
 * sends the deck with RequestMatchWithSingle and plays the match. On failure it prompts according
 * to the rejection or error code and returns to Landing. The social and selectDeck fields are
 * shared between execute and the removal handler, so unfriending the opponent during deck
 * selection interrupts it.
 */
#region

using System;
using System.Collections;
using solnerex.core;
using solnerex.core.account;
using solnerex.core.commands;
using phoenix.UI.globalNav;
using phoenix.UI.prompt;
using phoenix.UI.prompt.commands;
using phoenix.UI.prompt.prompts;
using solnerex.core.ids;
using solnerex.core.localization;
using phoenix.avatarChoice.commands;
using phoenix.match.commands;
using phoenix.enums;
using phoenix.matchmaking;
using phoenix.projects.phoenix.data.social;

#endregion

namespace phoenix.data.social.commands
{
	internal class RequestMatchWithClientCommand : Command
	{
		readonly AccountID opponentID;
		private PhoenixSocialProvider social;
		private SelectDeck selectDeck;

		public RequestMatchWithClientCommand(AccountID oppId)
		{
			opponentID = oppId;
		}



		protected override IEnumerator execute()
		{
			social = Finder.FindOrThrow<PhoenixSocialProvider>();
			// Subscribing before the check lets a removal during selection be noticed. The branch
			// that does not start a challenge unsubscribes again.
			social.OnFriendRemoved += handleFriendRemoved;
			Friend friend;
			if(social.Friends.TryGetFriend(opponentID, out friend) && friend.AvailableForChallenge)
			{
				selectDeck = getSelectDeck();
				return new PresentPendingAvatarChoice().Then(selectDeck);
			}
			social.OnFriendRemoved -= handleFriendRemoved;
			return new DisplayPhoenixPrompt(PhoenixModalScope.LoggedInSession, new OkPrompt(L.LT("dialog.challengeunavailable.body")));
		}

		private void handleFriendRemoved(Friend removedFriend)
		{
			// The handler detaches on the first removal event, whichever friend it concerns.
			social.OnFriendRemoved -= handleFriendRemoved;
			// selectDeck is set only when the challenge actually started deck selection.
			if(removedFriend.AccountID == opponentID && selectDeck != null)
			{
				selectDeck.Interrupted();
				new SceneTransition(PhxScenes.Landing, string.Empty, string.Empty)
					.Then(new DisplayPhoenixPrompt(PhoenixModalScope.LoggedInSession, new OkPrompt("friendchallenge.canceled.unfriend.message.label")))
					.Execute();
			}
		}

		private SelectDeck getSelectDeck()
		{
			return new SelectDeck(GameModes.Challenge, select =>
			{
				// Once a deck is chosen, unfriending no longer interrupts the request.
				social.OnFriendRemoved -= handleFriendRemoved;
				var matchCommand = new RequestMatchWithSingle(opponentID, select.GetSerializedDeck());
				// Landing is the default next step. A prompt is prepended only for a rejection or
				// a known error code.
				return matchCommand.ThenMaybe(new PlayMatch()).OrElse(error =>
				{
					Command nextCommand = new SceneTransition(PhxScenes.Landing, string.Empty, string.Empty);

					// A rejection takes precedence over any error code.
					if (matchCommand.RequestState.Rejected)
					{
						nextCommand = new DisplayPhoenixPrompt(PhoenixModalScope.LoggedInSession
							, new OkPrompt(L.LT("dialog.challengerejected.body")))
							.Then(nextCommand).AsCommand();
					}
					else if (!matchCommand.RequestState.Error.Equals(ErrorInfo.NONE))
					{
						var message = getAlertTextForError(matchCommand.RequestState.Error);
						// Codes missing from getAlertTextForError give null, so only the Landing
						// transition runs.
						if (message != null)
						{
							nextCommand = new DisplayPhoenixPrompt(PhoenixModalScope.LoggedInSession
								, new OkPrompt(message.DisplayText))
								.Then(nextCommand).AsCommand();
						}
					}
					return nextCommand;
				});
			});
		}

		/// <summary>
		/// Maps the listed server error codes to localization keys. Every other code gives null.
		/// </summary>
		private static LocalizedString getAlertTextForError(ErrorInfo error)
		{
			switch (error.Code)
			{
				case 2520013:
					return new LocalizedString("dialog.challengefailed.specificclientnotonline.body");
				
				case 2520014:
					return new LocalizedString("dialog.challengeunavailable.body");
				
				case 2520017:
					return new LocalizedString("dialog.challengefailed.specificclientalreadyinqueue.body");
				
				case 2520011:
					return new LocalizedString("dialog.joinqueuefailed.invaliddeck.body");

				case 2520000:
					return new LocalizedString("dialog.joinqueuefailed.reasonunknown.body");
			}
			return null;
		}
	}
}
