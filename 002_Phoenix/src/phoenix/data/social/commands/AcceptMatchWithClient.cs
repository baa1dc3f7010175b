/*
 * Accepts a pending challenge from a given opponent. When the opponent is in the friend list, it
 * presents any pending avatar choice, then deck selection. The chosen deck goes out with
 * AcceptMatchRequest, and the match plays. If that request fails, an unavailable prompt shows and
 * the scene returns to Landing. Reject and cancel messages from the session interrupt the
 * selection chain, which leads to a cancelled prompt and Landing. When the opponent is not a
 * friend, only the unavailable prompt is shown.
 */
#region

using System;
using System.Collections;
using solnerex.core;
using solnerex.core.account;
using solnerex.core.commands;
using solnerex.core.session;
using phoenix.enums;
using phoenix.UI.globalNav;
using phoenix.UI.prompt;
using phoenix.UI.prompt.commands;
using phoenix.UI.prompt.prompts;
using phoenix.avatarChoice.commands;
using phoenix.match.commands;
using phoenix.matchmaking;
using phoenix.projects.phoenix.data.social;
using UnityEngine;
using solnerex.core.localization;
using solnerex.core.matchmaking;
using solnerex.core.matchmaking.messages.incoming;
using Object = UnityEngine.Object;

#endregion

namespace phoenix.data.social.commands
{
	internal class AcceptMatchWithClient : Command
	{
		readonly AccountID opponentID;
		readonly string path;

		public AcceptMatchWithClient(string path, AccountID opponentID)
		{
			this.opponentID = opponentID;
			this.path = path;
		}

		protected override IEnumerator execute()
		{
			var social = Finder.FindOrThrow<PhoenixSocialProvider>();
			Friend friend;

			if (social.Friends.TryGetFriend(opponentID, out friend))
			{
				var sessionProvider = Finder.FindOrThrow<SessionProvider>();

				// SelectDeck calls this with itself once a deck is chosen. The deck is serialized
				// into the accept request for this path and opponent.
				Func<SelectDeck, IEnumerator> startMatch = select =>
					new AcceptMatchRequest(opponentID, path, select.GetSerializedDeck())
						.ThenMaybe(new PlayMatch())
						.OrElse(new DisplayPhoenixPrompt(PhoenixModalScope.LoggedInSession
							, new OkPrompt(L.LT("dialog.challengeunavailable.body")))
							.Then(new SceneTransition(PhxScenes.Landing, string.Empty, string.Empty)));

				// The second SelectDeck argument is a factory for an action that writes a reject
				// message for this path and opponent to the session. WithInterrupt wraps the whole
				// avatar-and-deck chain so it can be cut short.
				var inter = new PresentPendingAvatarChoice().Then(new SelectDeck(GameModes.Challenge, startMatch,
					() => new AtomicAction(() => sessionProvider.Write(MatchmakingCommands.RejectMatchWithSpecificClient(path, opponentID)))
					)).WithInterrupt();

				// Both listeners are registered before the chain is returned. A rejection or
				// cancellation that arrives during selection therefore reaches Interrupt.
				sessionProvider.AddListener<MatchRequestRejected>(inter.Interrupt);
				sessionProvider.AddListener<MatchRequestCancelled>(inter.Interrupt);

				// An interrupt or failure of the selection chain takes this branch.
				// removeListeners is chained after the OrElse.
				return inter.OrElse(

					// Failure
					new DisplayPhoenixPrompt(PhoenixModalScope.LoggedInSession, new OkPrompt(L.LT("dialog.challengecancelled.body")))
						.Then(new SceneTransition(PhxScenes.Landing, string.Empty, string.Empty))
				).Then(removeListeners(inter));
			}
			return new DisplayPhoenixPrompt(PhoenixModalScope.LoggedInSession, new OkPrompt(L.LT("dialog.challengeunavailable.body")));
		}

		/// <summary>
		/// Being an iterator, the body runs only when the chain enumerates it, not when it is
		/// called while building the chain.
		/// </summary>
		private IEnumerator removeListeners(InterruptableCommand interruptableCommand)
		{
			var sessionProvider = Finder.FindOrThrow<SessionProvider>();
			sessionProvider.RemoveListener<MatchRequestRejected>(interruptableCommand.Interrupt);
			sessionProvider.RemoveListener<MatchRequestCancelled>(interruptableCommand.Interrupt);
			yield break;
		}
	}
}
