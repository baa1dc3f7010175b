using UnityEngine;

namespace phoenix.audio.commands
{
    /// Plays a card's ability sound for one moment of its effect, at the effect's object when it has one.
    public class PlayCardVOAudio : PlayAudio
    {
        public readonly CardVOAudioType Type;

        public PlayCardVOAudio(string audioItemID, CardVOAudioType type, Transform at = null) : base(audioItemID, at, at != null)
        {
            Type = type;
        }
    }
}
