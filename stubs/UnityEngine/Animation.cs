// Stand-in for UnityEngine.Animation (the legacy player): no clips, so Play starts nothing and nothing is playing.
namespace UnityEngine
{
    public sealed class Animation : Behaviour
    {
        public bool isPlaying { get { return false; } }

        public bool Play() { return false; }
        public bool Play(string animation) { return false; }
        public void Stop() {}
    }
}
