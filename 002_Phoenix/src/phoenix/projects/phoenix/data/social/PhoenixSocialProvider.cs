using System;
using System.Collections.Generic;
using System.Linq;
using solnerex.core;
using solnerex.core.account;
using solnerex.core.data.composition;
using solnerex.core.Model;
using solnerex.core.commands;
using solnerex.core.matchmaking;
using solnerex.core.matchmaking.messages.incoming;
using solnerex.core.platform.providers;
using solnerex.core.platform.websocket.incoming;
using solnerex.core.session;
using solnerex.core.switchboard;
using phoenix.data.social;
using phoenix.data.social.commands;
using phoenix.data.social.messages;
using UnityEngine;

namespace phoenix.projects.phoenix.data.social
{
	/// The player's friends with their presence (from the game server) and friend requests (from the platform's roster).
	public class PhoenixSocialProvider : MonoBehaviour, IFriendFactory
	{
		[SerializeField] int maxRosterLimit = 100;
		/// <summary>
		/// Switchboard feature name that Bulwarked checks.
		/// </summary>
		[SerializeField] string socialFeature = "Social";

		readonly List<Friend> friends = new List<Friend>();
		readonly List<FriendInvite> incomingFriendInvites = new List<FriendInvite>();
		readonly VersionedReference<FriendChallenge> currentChallenge = new VersionedReference<FriendChallenge>();
		SessionProvider session;
		PlatformProvider platform;
		/// <summary>
		/// Set once presences are asked for; cleared on disconnect so the next session asks again.
		/// </summary>
		bool requested;

		public event Action<Friend> OnFriendAdded;
		public event Action<Friend> OnFriendRemoved;
		public event Action<FriendInvite> OnIncomingFriendInviteAdded;
		public event Action<FriendInvite> OnIncomingFriendInviteRemoved;

		/// True once the server has told the friends' presence.
		public bool Initialized { get; private set; }

		public List<Friend> Friends { get { return friends; } }

		public List<FriendInvite> IncomingFriendInvites { get { return incomingFriendInvites; } }

		/// The player, as friends see it.
		public Friend Self { get; private set; }

		/// The friend's challenge the player has to answer, if any.
		public VersionedReference<FriendChallenge> CurrentChallenge { get { return currentChallenge; } }

		public int MaxRosterLimit { get { return maxRosterLimit; } }

		public bool FriendReferralSocialCollapsed { get; set; }

		/// True when the server's switchboard closes the social feature.
		public bool Bulwarked
		{
			get
			{
				FeatureSwitchboard switchboard;
				// No switchboard, or one not yet initialized, counts as open.
				return Finder.TryFind(out switchboard) && switchboard.Initialized && !switchboard.GetStatus(socialFeature).Open;
			}
		}

		public Friend GetFriendByAccountID(AccountID accountID)
		{
			Friend friend;
			return friends.TryGetFriend(accountID, out friend) ? friend : null;
		}

		public FriendInvite GetIncomingFriendInviteByFriend(Friend friend)
		{
			// Null when this friend has no incoming invite.
			return incomingFriendInvites.FirstOrDefault(i => i.Inviter.AccountID == friend.AccountID);
		}

		public void SetSelfStatus(Presence status)
		{
			// Self is null until the account is in, but the status is still sent to the server.
			if (Self != null) Self.CurrentStatus = status;
			session.Write(new SetPresence(status));
		}

		public void AcceptIncomingFriendInvite(FriendInvite invite)
		{
			// Does nothing when no platform provider can be found.
			if (findPlatform()) platform.AcceptFriendInvite(invite.Inviter.AccountID.ToString());
		}

		public void RejectIncomingFriendInvite(FriendInvite invite)
		{
			if (findPlatform()) platform.DeclineFriendInvite(invite.Inviter.AccountID.ToString());
		}

		public void RemoveFriend(Friend friend)
		{
			if (findPlatform()) platform.RemoveFriend(friend.AccountID.ToString());
		}

		/// The player's answer to the current challenge: take it up (choose a deck, then play) or turn it down.
		public void ChallengeAccepted(bool accepted)
		{
			var challenge = currentChallenge.Reference;
			if (challenge == null) return;
			// Cleared before answering, so a second call finds nothing and returns.
			currentChallenge.Reference = null;
			// Accepting goes through a command, while declining is a direct message.
			if (accepted) CommandUtil.Execute(new AcceptMatchWithClient(challenge.Path, challenge.OpponentID));
			else session.Write(MatchmakingCommands.RejectMatchWithSpecificClient(challenge.Path, challenge.OpponentID));
		}

		void Start()
		{
			session = SessionProvider.Find();
			session.AddListener<FriendPresences>(handlePresences);
			session.AddListener<SpecificClientMatchRequested>(handleChallenge);
			session.AddListener<MatchRequestCancelled>(handleChallengeCancelled);
			session.AddListener<SessionProvider.Disconnected>(handleDisconnected);
			// Roster events are hooked only if a platform provider exists at Start.
			if (findPlatform())
			{
				// A change to either friends or invitations reruns the full roster sync.
				platform.Friends.OnUpdated += handleRoster;
				platform.Invitations.OnUpdated += handleRoster;
			}
		}

		void OnDestroy()
		{
			// These guards cover a destroy that happens before Start has run.
			if (session != null)
			{
				session.RemoveListener<FriendPresences>(handlePresences);
				session.RemoveListener<SpecificClientMatchRequested>(handleChallenge);
				session.RemoveListener<MatchRequestCancelled>(handleChallengeCancelled);
				session.RemoveListener<SessionProvider.Disconnected>(handleDisconnected);
			}
			if (platform != null)
			{
				platform.Friends.OnUpdated -= handleRoster;
				platform.Invitations.OnUpdated -= handleRoster;
			}
		}

		/// Once the player is in (the session and the account are there), asks for the friends and their presence.
		void Update()
		{
			AccountProvider accounts;
			// Checked every frame until the session and account are both initialized; requested
			// limits this to one request per session.
			if (requested || !session.Initialized || !Finder.TryFind(out accounts) || !accounts.Initialized) return;
			requested = true;
			// Self starts out Online.
			Self = new Friend(accounts.Account.Username, accounts.Account.AccountID, Presence.Online);
			session.WriteSimpleMessage("GetFriendPresences");
		}

		bool findPlatform()
		{
			if (platform == null) Finder.TryFind(out platform);
			return platform != null;
		}

		void handlePresences(FriendPresences message)
		{
			// A null list is treated as empty but still marks the provider Initialized.
			foreach (var entry in message.Friends ?? new FriendPresence[0])
			{
				var friend = GetFriendByAccountID(entry.AccountID);
				// Presence for someone not yet on the roster adds them as a friend.
				if (friend != null) friend.CurrentStatus = entry.Presence;
				else addFriend(new Friend(entry.Username, entry.AccountID, entry.Presence));
			}
			Initialized = true;
		}

		/// A friend's challenge waits for the player's answer; one from a stranger is turned down.
		void handleChallenge(SpecificClientMatchRequested message)
		{
			// Only one challenge waits at a time, so a second one is declined even from a friend.
			if (GetFriendByAccountID(message.AccountID) == null || currentChallenge.Reference != null)
			{
				session.Write(MatchmakingCommands.RejectMatchWithSpecificClient(message.Path, message.AccountID));
				return;
			}
			currentChallenge.Reference = new FriendChallenge(message.AccountID, message.Path);
		}

		/// The challenger called the challenge off before the player answered.
		void handleChallengeCancelled(MatchRequestCancelled message)
		{
			// Drops whatever challenge is pending, whichever request the message refers to.
			if (currentChallenge.Reference != null) currentChallenge.Reference = null;
		}

		/// The platform's roster decides who is a friend and who asks to be one.
		void handleRoster()
		{
			// Roster entries are matched by the string form of the account ID.
			var roster = platform.Friends.Entries;
			// ToList snapshots the matches so friends can be removed during the loop.
			foreach (var gone in friends.Where(f => !roster.Any(e => e.AccountId == f.AccountID.ToString())).ToList())
			{
				friends.Remove(gone);
				if (OnFriendRemoved != null) OnFriendRemoved(gone);
			}
			var added = roster.Where(e => GetFriendByAccountID(new AccountID(e.AccountId)) == null).ToList();
			// New roster friends start Offline until presences arrive.
			foreach (var entry in added) addFriend(new Friend(entry.Username, new AccountID(entry.AccountId), Presence.Offline));
			// Asks again only when friends were added after the first request; before that,
			// Update's request covers them.
			if (added.Count > 0 && requested) session.WriteSimpleMessage("GetFriendPresences");

			// Only entries with Received status count as incoming invites.
			var received = platform.Invitations.Entries.Where(e => e.Status == RosterEntry.Received).ToList();
			foreach (var gone in incomingFriendInvites.Where(i => !received.Any(e => e.AccountId == i.Inviter.AccountID.ToString())).ToList())
			{
				incomingFriendInvites.Remove(gone);
				if (OnIncomingFriendInviteRemoved != null) OnIncomingFriendInviteRemoved(gone);
			}
			// Invites already listed keep their objects; only new inviters get one.
			foreach (var entry in received.Where(e => !incomingFriendInvites.Any(i => i.Inviter.AccountID.ToString() == e.AccountId)))
			{
				var invite = new FriendInvite(new Friend(entry.Username, new AccountID(entry.AccountId), Presence.Offline));
				incomingFriendInvites.Add(invite);
				if (OnIncomingFriendInviteAdded != null) OnIncomingFriendInviteAdded(invite);
			}
		}

		void addFriend(Friend friend)
		{
			// The friend gets its data composition before it is listed and announced.
			new DataComposition(friend);
			friends.Add(friend);
			if (OnFriendAdded != null) OnFriendAdded(friend);
		}

		/// A new session starts from nothing: the friends and their presence are asked for again.
		void handleDisconnected(SessionProvider.Disconnected message)
		{
			// Friends are removed one by one so OnFriendRemoved fires for each; invites are kept.
			foreach (var friend in friends.ToList())
			{
				friends.Remove(friend);
				if (OnFriendRemoved != null) OnFriendRemoved(friend);
			}
			Self = null;
			if (currentChallenge.Reference != null) currentChallenge.Reference = null;
			// Clearing requested lets Update ask for presences again once the next session is in.
			requested = false;
			Initialized = false;
		}
	}
}
