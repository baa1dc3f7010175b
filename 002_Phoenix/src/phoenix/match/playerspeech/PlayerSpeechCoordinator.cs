/*
 * Keeps one line of speech per source, either player's avatar or a third party, in a dictionary,
 * and pushes it into every bubble set up for that source. StartSpeech replaces whatever that
 * source was saying. CloseSpeech hides the bubbles only when the text passed is still the current
 * one, so a late close for an older line leaves a newer one shown. The player-based methods map
 * Player.Player1 to the first source and anything else to the second.
 */
using System;
using System.Collections.Generic;
using phoenix.enums;
using UnityEngine;
using UnityEngine.UI;

namespace phoenix.match.playerspeech
{
    /// The speech bubbles of the match: one for each avatar and one for a third party (the game's narrator), each
    /// showing one line at a time, with a picture for the third party.
    public class PlayerSpeechCoordinator : MonoBehaviour
    {
        public enum SpeechSource
        {
            Player1,
            Player2,
            ThirdParty
        }

        [Serializable]
        public class SpeechBubble
        {
            public SpeechSource Source;
            public GameObject Bubble;
            public Text Text;
            public Image Picture;
        }

        /// <summary>
        /// Several entries may share a source; they are all updated together, and a source with no
        /// entry is still recorded as speaking.
        /// </summary>
        [SerializeField]
        private List<SpeechBubble> bubbles = new List<SpeechBubble>();

        /// <summary>
        /// A source has a key here exactly while its line is meant to be shown; SpeechActive and
        /// IsSpeechActive read only this, not the bubbles' active state.
        /// </summary>
        private readonly Dictionary<SpeechSource, string> speaking = new Dictionary<SpeechSource, string>();

        /// Whether any bubble is shown.
        public bool SpeechActive
        {
            get { return speaking.Count > 0; }
        }

        public bool IsSpeechActive(SpeechSource source)
        {
            return speaking.ContainsKey(source);
        }

        public string CurrentSpeech(SpeechSource source)
        {
            string text;
            return speaking.TryGetValue(source, out text) ? text : null;
        }

        public void StartSpeech(SpeechSource source, string text, Sprite sprite)
        {
            // This is recorded before the bubbles are touched, so a source without any configured
            // bubble still counts as speaking until closed.
            speaking[source] = text;
            foreach (var bubble in bubbles)
            {
                if (bubble.Source != source) continue;
                if (bubble.Text != null) bubble.Text.text = text;
                if (bubble.Picture != null) bubble.Picture.sprite = sprite;
                if (bubble.Bubble != null) bubble.Bubble.SetActive(true);
            }
        }

        /// Closes the source's bubble if it still shows this text.
        public void CloseSpeech(SpeechSource source, string text)
        {
            // Example: "Hi" then "Bye" is started; closing "Hi" finds "Bye" current and returns
            // with "Bye" still open. A null text for a silent source matches the null from
            // CurrentSpeech and just hides its bubbles again.
            if (CurrentSpeech(source) != text) return;
            speaking.Remove(source);
            foreach (var bubble in bubbles)
            {
                if (bubble.Source == source && bubble.Bubble != null) bubble.Bubble.SetActive(false);
            }
        }

        public bool IsPlayerSpeechActive(Player player)
        {
            return IsSpeechActive(sourceOf(player));
        }

        public void StartPlayerSpeech(Player player, string text)
        {
            // No sprite is passed, so a player bubble's Picture, if set, is cleared to null.
            StartSpeech(sourceOf(player), text, null);
        }

        public void ClosePlayerSpeech(Player player, string text)
        {
            CloseSpeech(sourceOf(player), text);
        }

        private static SpeechSource sourceOf(Player player)
        {
            // Every value other than Player1 goes to the second source.
            return player == Player.Player1 ? SpeechSource.Player1 : SpeechSource.Player2;
        }
    }
}
