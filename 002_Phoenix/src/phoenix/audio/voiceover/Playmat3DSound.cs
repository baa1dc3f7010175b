/*
 * Wraps one sound tied to a playmat entity. The constructor records the audio ID, entity, parent
 * and follow flag. Play starts the sound under the parent from time 0, and Stop halts it only
 * while it is still playing.
 */
using solnerex.core.match;
using solnerex.core.data.composition;
using UnityEngine;
using solnerex.core.twoD.mesh;
using solnerex.core.util.animation;

namespace phoenix.audio.voiceover
{
    public class Playmat3DSound
    {
        readonly string audioID = string.Empty;
        public readonly DataComposition Entity = null;
        public readonly Transform Parent = null;

        public bool IsStarted {get;private set;}
        /// <summary>
        /// False before Play is called. After Play, it becomes true once AudioUtil.Play has
        /// returned null or the primary audio source has stopped.
        /// </summary>
        public bool IsDone{ get{ return IsStarted && (audioObject==null||!audioObject.primaryAudioSource.isPlaying);}}
        
        /// <summary>
        /// NeverPositioned starts true and InCleanup starts false, and this class never changes
        /// either of them.
        /// </summary>
        public bool NeverPositioned = true;
        public bool InCleanup = false;
        public bool FollowEntity = true;

        AudioObject audioObject = null;

        public Playmat3DSound(string audioID, DataComposition entity, Transform parent, bool followEntity)
        {
            this.audioID = audioID;
            this.Entity = entity;
            this.Parent = parent;
            this.FollowEntity = followEntity;
        }

        public void Play()
        {
            IsStarted = true;
            audioObject = AudioUtil.Play(audioID, Parent);
            if (audioObject != null)
                audioObject.Play(0f);
        }

        public void Stop()
        {
            if (audioObject != null && audioObject.IsPlaying())
            {
                audioObject.Stop();
            }
        }
    } 
}
