/*
 * Shows opponent emotes and private chat as timed speech bubbles. On Awake it creates the
 * "MutedContext" context object and subscribes to PhoenixEmote and PrivateChat session messages.
 * OnDestroy undoes both. Each message becomes a prefixed PhoenixEmote and runs in its own
 * coroutine. The coroutine resolves the sender to Player1 or Player2, waits for that player's
 * bubble to be free, drops the message if muting applies, and otherwise shows the localized text
 * for two seconds. ToggleMute flips the shared muted flag.
 */
using phoenix.enums;
using phoenix.match;
using phoenix.match.playerspeech;
using phoenix.match.emotes.messages;
using phoenix.data;
using phoenix.data.context;
using solnerex.core.commands;
using solnerex.core;
using solnerex.core.account;
using solnerex.core.session;
using solnerex.core.chat.messages.outgoing;
using System.Collections;
using phoenix.match.emotes.context;
using phoenix.command;
using solnerex.core.data.composition;
using UnityEngine;
using UnityEngine.UI;

namespace phoenix.match.emotes
{
	public class PhoenixEmoteProcessor : MonoBehaviour
	{
		public const string ContextName = "MutedContext";

		[SerializeField]
		private Text muteText;

		private MutedContext mutedContext;

		private void Awake()
		{
			DataComposition data = ContextObjectUtil.CreateContextObject(ContextName);
			// The MutedContext lives in the context object registered under ContextName, so its
			// flag is reachable under that name.
			mutedContext = data.Add<MutedContext>(new MutedContext());
			SessionProvider.Find().AddListener<PhoenixEmote>(handleEmote);
			SessionProvider.Find().AddListener<PrivateChat>(handlePrivateChat);
			mutedContext.isMuted = false; // Right now, I am not sure we care about this spanning a single match. In that case, it should be set to false here.
		}

		void OnDestroy()
		{
			SessionProvider sessionProvider;
			// TryFind is used instead of FindOrThrow so teardown does not throw when no
			// SessionProvider can be found.
			if (Finder.TryFind(out sessionProvider))
			{
				sessionProvider.RemoveListener<PhoenixEmote>(handleEmote);
				sessionProvider.RemoveListener<PrivateChat>(handlePrivateChat);
			}
			ContextObjectUtil.CleanupContextObject(ContextName);
		}

		public void ToggleMute()
		{
			mutedContext.isMuted = !mutedContext.isMuted;
			// The label names the action the next press will take, so a muted state shows the
			// "emote.unmute" text.
			muteText.text = mutedContext.isMuted ? L.LT("emote.unmute") : L.LT("emote.mute");
		}

		private void handleEmote(PhoenixEmote msg)
		{
			// The mute flag is passed by value when the message arrives, so toggling later does
			// not affect emotes already waiting.
			StartCoroutine(emoteRunner(new PhoenixEmote(msg.Player, EmotesUtil.AddLocPrefix(msg.Emote)), mutedContext.isMuted));
		}

		private void handlePrivateChat(PrivateChat msg)
		{
			StartCoroutine(emoteRunner(new PhoenixEmote(msg.AccountID, EmotesUtil.AddLocPrefix(msg.Message)), mutedContext.isMuted));
		}

		private static IEnumerator emoteRunner(PhoenixEmote msg, bool otherPlayerMuted)
		{
			CurrentMatch match = Finder.FindOrThrow<CurrentMatch>();
			// Messages from accounts that are neither match player are logged and dropped.
			if (match.Player1AccountID != msg.Player && match.Player2AccountID != msg.Player)
			{
				Debug.LogWarningFormat("Received PhoenixEmote for AccountID {0} who is currently not in the game!", msg.Player);
				yield break;
			}
			Player player = match.Player1AccountID == msg.Player ? Player.Player1 : Player.Player2;
			string message = L.LT(msg.Emote); // Localize!
			PlayerSpeechCoordinator speech = Finder.FindOrThrow<PlayerSpeechCoordinator>();
			// Waiting here keeps bubbles for one player from overlapping, so queued emotes for
			// that player show one after another.
			while (speech.IsPlayerSpeechActive(player))
			{
				yield return null;
			}
			// Mute is checked after the wait and only suppresses Player2. Player1 speech is always
			// shown.
			if (otherPlayerMuted && player == Player.Player2)
			{
				yield break; // Muted!
			}
			speech.StartPlayerSpeech(player, message);
			// The bubble stays open for two seconds of scaled time and is then closed with the
			// same message text.
			yield return new WaitForSeconds(2f);
			speech.ClosePlayerSpeech(player, message);
		}
	}
}
