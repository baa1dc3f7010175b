/*
 * Tracks the impact stage of a targeted effect. It is created with an optional audio item ID. Play
 * wraps the spawned object, starts the ability-resolution audio and marks the hit as played.
 * Position then moves the object onto its target. Terminate forces the played state and destroys
 * the object. Blocking and Complete read the wrapped effect only after hasPlayed is true, and both
 * Play and Terminate leave effect non-null at that point.
 */
using solnerex.core.animation;
using UnityEngine;
using phoenix.animation.modules;
using solnerex.core.commands;
using phoenix.audio.commands;
using solnerex.core.util;
using phoenix.match.animation.effects;

namespace phoenix.animation.effects.targeted
{
    internal class Hit
    {
        private EffectObject effect;
        private bool hasPlayed = false;
        private bool hasPositioned = false;
        private readonly string audioItemID;
        private PinHitEffectToTarget pinToTarget;

        internal Hit(string audioItemID)
        {
            this.audioItemID = audioItemID;
        }

        public bool Blocking
        {
            // Before Play the hit always blocks. After Play it blocks only while the wrapped
            // effect does.
            get { return !this.hasPlayed || this.effect.Blocking; }
        }

        public bool Complete
        {
            get { return this.hasPlayed && this.effect.Complete; }
        }

        public void Play(GameObject effectObject)
        {
            // The object is wrapped even when effectObject is null, keeping effect non-null for
            // Blocking and Complete.
            this.effect = new EffectObject(effectObject);

            if(effectObject != null)
            {
                this.pinToTarget = effectObject.GetComponent<PinHitEffectToTarget>();
            }

            // With an object, the audio is attached to it through an AbilityAudioModule. Without
            // one, the voice-over command runs directly so the sound still plays.
            if(!string.IsNullOrEmpty(this.audioItemID))
            {
                if(effectObject != null)
                {
                    GameObjectUtil.GetComponentForced<AbilityAudioModule>(effectObject).Initialize(audioItemID, CardVOAudioType.AbilityResolution);
                }
                else {
                    CommandUtil.Execute( new PlayCardVOAudio(audioItemID, CardVOAudioType.AbilityResolution));
                }

            }
            this.hasPlayed = true;
        }

        /// <summary>
        /// The first successful call always positions the effect. Later calls reposition it only
        /// when the object carries a PinHitEffectToTarget that reports Pinned, so an unpinned hit
        /// stays where it first landed.
        /// </summary>
        public void Position(GlobalTransform transform)
        {
            if(this.hasPositioned)
            {
                if(this.pinToTarget == null || !this.pinToTarget.Pinned)
                {
                    return;
                }
            }

            if(this.effect != null && this.effect.gameObject != null)
            {
                // hasPositioned is set only when there is an object to move, so calls made before
                // Play keep retrying.
                this.hasPositioned = true;
                transform.ApplyToTransform(this.effect.gameObject.transform);
            }
        }

        /// <summary>
        /// Forcing hasPlayed and ensuring a non-null effect lets Complete and Blocking fall through
        /// to the wrapper even when Play never ran.
        /// </summary>
        public void Terminate()
        {
            this.hasPlayed = true;

            if(this.effect != null)
            {
                this.effect.Destroy();
            }
            else
            {
                this.effect = new EffectObject(null);
            }
        }
    }
}
