/*
 * Loads a movie texture from Resources asynchronously and shows it on the serialized RawImage. It
 * then plays the movie and its sound, the sound through an AudioSource on the same object.
 * GetLoadCommand must finish before GetPlayCommand or PlayMovieAudio, because both read the loaded
 * movie without checking it. Stop checks first and can be called at any time.
 */
using System;
using System.Collections;
using solnerex.core;
using solnerex.core.errorInfo;
using UnityEngine;
using UnityEngine.UI;

namespace phoenix.movie
{
    /// Shows a movie from Resources on its RawImage and plays the movie's sound in an audio category.
    public class MovieRenderer : MonoBehaviour
    {
        [SerializeField]
        private RawImage screen;

        private MovieTexture movie;

        public IEnumerator GetLoadCommand(string moviePath, IHandleErrorInfo errorHandler)
        {
            ResourceRequest request = Resources.LoadAsync<MovieTexture>(moviePath);
            yield return request;
            movie = request.asset as MovieTexture;
            if (movie == null)
            {
                // A missing or wrong-typed asset leaves movie null and is reported with the
                // NOT_FOUND code; the yield break skips the screen.
                errorHandler.Handle(new ErrorInfo { Code = ErrorInfo.NOT_FOUND.Code, Exception = new Exception("Movie not found: " + moviePath) });
                yield break;
            }
            if (screen != null)
            {
                screen.texture = movie;
            }
        }

        public IEnumerator GetPlayCommand(bool loop)
        {
            movie.loop = loop;
            movie.Play();
            // Polls once a frame, so a caller yielding on this command waits until playback stops.
            while (movie.isPlaying)
            {
                yield return null;
            }
        }

        public void PlayMovieAudio(AudioCategory category)
        {
            if (movie.audioClip == null)
            {
                return;
            }
            AudioSource source = GameObjectUtil.GetComponentForced<AudioSource>(gameObject);
            source.clip = movie.audioClip;
            // The category's volume is read once here, so later changes to it don't reach this
            // clip.
            source.volume = category.Volume;
            source.Play();
        }

        public void Stop()
        {
            if (movie != null)
            {
                movie.Stop();
            }
            AudioSource source = GetComponent<AudioSource>();
            if (source != null)
            {
                source.Stop();
            }
        }
    }
}
