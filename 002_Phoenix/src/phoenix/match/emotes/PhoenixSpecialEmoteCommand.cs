/*
 * Plays a server-sent special emote as a speech bubble, with an optional voice-over and an
 * optional wait. The emote's SourceObject picks the speech source: player 1, player 2 or third
 * party, with a portrait sprite only when the source is the stack. The command then skips a
 * duplicate, waits for any speech to end, opens the bubble and schedules its close on a separate
 * real-time timer. If Blocking is set, it also holds the caller for Duration.
 */
using solnerex.core;
using solnerex.core.animation;
using solnerex.core.commands;
using solnerex.core.localization;
using solnerex.core.match;
using phoenix.audio.commands;
using phoenix.data;
using phoenix.enums;
using phoenix.match.emotes.messages;
using phoenix.match.playerspeech;
using phoenix.renderer;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Path = System.IO.Path;

namespace phoenix.match.emotes
{
    public class PhoenixSpecialEmoteCommand : Command
    {
        private readonly PhoenixSpecialEmote emote;

        public PhoenixSpecialEmoteCommand(PhoenixSpecialEmote action)
        {
            emote = action;
        }

        protected override System.Collections.IEnumerator execute()
        {
            PlayerSpeechCoordinator speech = Finder.FindOrThrow<PlayerSpeechCoordinator>();

            PhoenixEntities entities = Finder.FindOrThrow<CurrentMatch>().AnimationEntities;
            PlayerSpeechCoordinator.SpeechSource emoteSource = PlayerSpeechCoordinator.SpeechSource.ThirdParty;
            Sprite sprite = null;
            string speechText = emote.Message;

            if (emote.SourceObject == entities.Player1.Player.EntityID)
            {
                emoteSource = PlayerSpeechCoordinator.SpeechSource.Player1;
            } else if (emote.SourceObject == entities.Player2.Player.EntityID)
            {
                emoteSource = PlayerSpeechCoordinator.SpeechSource.Player2;
            } else if (emote.SourceObject == entities.Stack.EntityID)
            {
                emoteSource = PlayerSpeechCoordinator.SpeechSource.ThirdParty;

                // Example: the default Path with an Image of "Portrait" loads every sprite under
                // "AvatarImages/AvatarCrops_256/Portrait". The one named by emote.Sprite is used;
                // if none matches, sprite stays null.
                Sprite[] sprites = Resources.LoadAll<Sprite>(Path.Combine(emote.Path, emote.Image));

                if (!string.IsNullOrEmpty(emote.Sprite))
                {
                    foreach (Sprite s in sprites)
                    {
                        if (s.name == emote.Sprite)
                        {
                            sprite = s;
                            break;
                        }
                    }
                }
            }

            // Ends early when that source already shows this exact text, so a repeated emote does
            // not stack a second bubble.
            bool skipActiveEmote = speech.IsSpeechActive(emoteSource) && speech.CurrentSpeech(emoteSource) == speechText;
            if (skipActiveEmote)
            {
                yield break;
            }

            yield return new While(() => speech.SpeechActive);

            if (!string.IsNullOrEmpty(speechText))
            {
                if (emote.Duration <= 0)
                {
                    // Written through to the emote's payload, so the Blocking wait below also uses
                    // 2 seconds. When the text is empty, this default is not applied.
                    emote.Duration = 2f;
                }

                speech.StartSpeech(emoteSource, speechText, sprite);
                // The close timer runs as its own command and is not yielded, so the bubble's
                // lifetime does not hold up this command unless Blocking is set.
                CommandUtil.Execute(new WaitForSecondsRealtime(emote.Duration).Then(() =>
                {
                    if (speech != null)
                    {
                        speech.CloseSpeech(emoteSource, speechText);
                    }
                }));
            }

            if(!string.IsNullOrEmpty(emote.VoiceOverAudioItem))
            {
                CommandUtil.Execute(new PlayAudio(emote.VoiceOverAudioItem));
            }

            if (emote.Blocking)
            {
                // WaitForSeconds uses scaled time, unlike the real-time close timer above.
                yield return new WaitForSeconds(emote.Duration);
            }
        }
    }
}
