/*
 * Plays a named sound, either parented to a given transform or, when not attached, placed under
 * the AudioController instance.
 */
using UnityEngine;
using solnerex.core.commands;

namespace phoenix.audio
{
    public static class PlayClip
    {
        #region Service
        public static void Play(string soundName, Transform transform, bool playAttached)
        {
            if (playAttached)
            {
                AudioController.Play(soundName, transform);
            }
            else
            {
                // A detached sound is parented to the controller and then given a one-time copy of
                // the target's world transform. It starts where the target is but does not follow
                // it afterwards.
                var audioObject = AudioController.Play(soundName, SingletonMonoBehaviour<AudioController>.Instance.transform);
                if (audioObject != null)
                {
                    var globalTransform = new GlobalTransform(transform);
                    globalTransform.ApplyToTransform(audioObject.transform);
                }
            }
        }
        #endregion
    }
}
