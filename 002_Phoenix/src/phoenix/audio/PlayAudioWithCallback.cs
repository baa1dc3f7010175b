/*
 * Plays named sounds at this object's transform and raises onAudioFinished once a blocking sound's
 * PlayAudio command completes. Play and PlayWithoutCallback record each name in sounds so that
 * Stop can stop them all. Only Play sets playing, which blocks further Play calls until its
 * coroutine finishes.
 */
using phoenix.audio.commands;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace phoenix.audio
{
    public class PlayAudioWithCallback : MonoBehaviour
    {
        [SerializeField, Tooltip("Unity Event to be called when audio is done playing")]
        UnityEvent onAudioFinished = new UnityEvent();

        public bool PlayAttached = false;
        private bool playing = false;
        private List<string> sounds = new List<string>();

        /// <summary>
        /// plays audio for sound string and raises UnityEvent when done.
        /// </summary>
        public void Play(string sound)
        {
            if (string.IsNullOrEmpty(sound))
            {
                return;
            }

            // A second Play call while the coroutine is still running is refused and logged, not
            // queued.
            if (!playing)
            {
                sounds.Add(sound);
                StartCoroutine(play(sound));
            }
            else
            {
                Debug.LogWarning("Attempted to play sound " + sound + " but another blocking sound was already playing.", this);
            }
        }

        public void PlayWithoutCallback(string sound)
        {
            sounds.Add(sound);
            StartCoroutine(new PlayAudio(sound, transform, PlayAttached));
        }

        public void Stop()
        {
            foreach(string s in sounds)
            {
                AudioController.Stop(s, -1f);
            }
            sounds.Clear();
        }

        private void OnDestroy()
        {
            Stop();
            // Destroying the object halts its coroutines before play reaches its own Invoke, so
            // the pending callback is raised here instead.
            if(playing)
            {
                onAudioFinished.Invoke();
            }
        }

        IEnumerator play (string sound)
        {
            playing = true;
            yield return new PlayAudio(sound, transform, PlayAttached);
            onAudioFinished.Invoke();
            playing = false;
        }
    }
}
