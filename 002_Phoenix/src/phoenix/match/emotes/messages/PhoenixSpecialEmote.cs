/*
 * Client action describing a special emote, deserialized from JSON whose "value" object holds the
 * fields of the nested PhoenixSpecialEmoteValue. Every property reads or writes through value, so
 * value must be filled by deserialization before any property is used. The setters change that
 * shared payload.
 */
using solnerex.core.eventTriggers.clientActions;
using solnerex.core.localization;
using solnerex.core.match;
using JsonFx.Json;

namespace phoenix.match.emotes.messages
{
    public class PhoenixSpecialEmote : ClientAction
    {
        [JsonName("value")] 
        public PhoenixSpecialEmoteValue value = null;

        public EntityID SourceObject
        {
            get
            {
                return value.SourceObject;
            }
        }

        public LocalizableText Message
        {
            get
            {
                return value.Message;
            }
        }

        public string Image
        {
            get
            {
                return value.Image;
            }
        }

        public bool Blocking
        {
            get
            {
                return value.Blocking;
            } 
        }

        public string VoiceOverAudioItem
        {
            get
            {
                return value.VoiceOverAudioItem;
            }
        }

        public float Duration
        {
            get
            {
                return value.Duration;
            }
            set
            {
                // Inside this setter, value is the setter argument, so this.value is needed to
                // name the field.
                this.value.Duration = value;
            }
        }

        public string Sprite
        {
            get
            {
                return value.Sprite;
            }
            set
            {
                this.value.Sprite = value;
            }
        }

        public string Path
        {
            get
            {
                return value.Path;
            }
            set
            {
                this.value.Path = value;
            }
        }

        /// <summary>
        /// PhoenixSpecialEmoteCommand treats a Duration at or below zero as 2 and joins Path with
        /// Image for Resources.LoadAll.
        /// </summary>
        public class PhoenixSpecialEmoteValue
        {
            [JsonName("source")]
            public EntityID SourceObject;

            [JsonName("msg")]
            public LocalizableText Message;

            [JsonName("img")]
            public string Image;

            [JsonName("blocking")]
            public bool Blocking;

            [JsonName("voiceOverAudioItem")]
            public string VoiceOverAudioItem;

            /// <summary>
            /// Field initializers give the defaults for keys the JSON leaves out: 2 seconds, the
            /// avatar crop folder, and the "3rdParty" sprite name.
            /// </summary>
            [JsonName("duration")]
            public float Duration = 2.0f;

            [JsonName("path")]
            public string Path = "AvatarImages/AvatarCrops_256/";

            // name of sprite inside of the image
            [JsonName("sprite")]
            public string Sprite = "3rdParty";
        }
    }
}
