// Stand-in for UnityEngine.MovieTexture: no frames are decoded; a movie plays for its duration (a placeholder in
// Resources: a text file giving the length in seconds) unless stopped.
namespace UnityEngine
{
    public class MovieTexture : Texture
    {
        float startedAt = -1f;

        public float duration { get; set; }
        public bool loop { get; set; }
        public AudioClip audioClip { get; set; }
        public bool isPlaying { get { return startedAt >= 0 && (loop || Time.unscaledTime < startedAt + duration); } }

        public void Play() { startedAt = Time.unscaledTime; }
        public void Stop() { startedAt = -1f; }
    }
}
