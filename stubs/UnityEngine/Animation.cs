// Stand-in for UnityEngine.Animation (the legacy player): no clips, so Play starts nothing, nothing is playing and it
// holds no animation states to sample.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Animation : Behaviour, IEnumerable
    {
        readonly List<AnimationState> states = new List<AnimationState>();

        public bool isPlaying { get { return false; } }

        public bool Play() { return false; }
        public bool Play(string animation) { return false; }
        public void Stop() {}

        /// Poses the object at its states' times (no clips: nothing moves).
        public void Sample() {}

        public IEnumerator GetEnumerator() { return states.GetEnumerator(); }
    }
}
