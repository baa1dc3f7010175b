using UnityEngine;

namespace solnerex.core.animation.paths
{
    /// Where the playback of the path beside it stands: the time since the path's object began to play (was made).
    public class PlayHead : MonoBehaviour
    {
        public float PlaybackTime { get; private set; }

        void Update()
        {
            PlaybackTime += Time.deltaTime;
        }
    }
}
