/*
 * Handles the accept button for the friend this subscriber is bound to. It first looks up that
 * friend's pending invite. If the roster has room, a prompt lets the player accept or decline. If
 * the roster is full, a prompt offers only to decline or cancel. The chosen action runs on the
 * social provider once the prompt's result is known.
 */
using System;
using System.Linq;
using UnityEngine;
using phoenix.data;
using phoenix.data.social;
using phoenix.UI.prompt.prompts;
using solnerex.core.commands;
using solnerex.core;
using phoenix.data.social.ui;
using solnerex.core.data;
using solnerex.core.localization;
using deckbuilder.commands;
using phoenix.data.social.commands;
using solnerex.core.deck;
using phoenix.UI.prompt.commands;
using UnityEngine.EventSystems;
using phoenix.attributes;
using solnerex.core.account;
using phoenix.data.deck.validation;
using phoenix.DeckEditor.composition;
using phoenix.enums;
using phoenix.projects.phoenix.data.social;

namespace phoenix.social.ui {
	internal class AcceptFriendButton:Subscriber<phoenix.data.social.Friend> {
		public void Accept() {
            var socialProvider = Finder.FindOrThrow<PhoenixSocialProvider>();
            var inviteFromFriend = socialProvider.GetIncomingFriendInviteByFriend(this.model);
            // Pressing the button with no pending invite from this friend is treated as an error
            // rather than ignored.
            if (inviteFromFriend == null)
            {
                throw new InvalidOperationException("No friend invite to accept/reject from " + this.model);
            }

            // The roster counts as full once the friend count reaches MaxRosterLimit, so the
            // normal accept path appears only below that limit.
            if(socialProvider.Friends.Count < socialProvider.MaxRosterLimit) {
                var loc = (LocalizedString)"social.friendRequest";
                var locParam = L.LT(loc.Key + ".title", this.model.Screenname);
			    var acceptOrDeclinePrompt = new BinaryPrompt(loc, "social.friendRequest.decline", "social.friendRequest.accept", locParam);
			    // The prompt is scoped to the logged-in session, and its Result chooses between
			    // accepting and rejecting the invite.
			    CommandUtil.Execute(
				    new DisplayPhoenixPrompt(global::phoenix.UI.prompt.PhoenixModalScope.LoggedInSession, acceptOrDeclinePrompt).
					    ThenEither(cmd => acceptOrDeclinePrompt.Result, () => { socialProvider.AcceptIncomingFriendInvite(inviteFromFriend); }, () => { socialProvider.RejectIncomingFriendInvite(inviteFromFriend); }));
            }
            else {
                var rosterLimitPrompt = new BinaryPrompt((LocalizedString)L.LT("social.friendRequest.rosterLimitReached.message", this.model.Screenname), "prompt.generic.cancel", "social.friendRequest.rosterLimitReached.declineRequest", "social.friendRequest.rosterLimitReached.title");
                // Under a full roster, the only real outcome is rejecting the invite. The other
                // branch just creates a Noop, so cancelling leaves the invite pending.
                CommandUtil.Execute(
				    new DisplayPhoenixPrompt(global::phoenix.UI.prompt.PhoenixModalScope.LoggedInSession, rosterLimitPrompt).
					    ThenEither(cmd => rosterLimitPrompt.Result, () => { socialProvider.RejectIncomingFriendInvite(inviteFromFriend); }, () => { new Noop(); }));
            }
		}
	}
}
