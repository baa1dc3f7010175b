/*
 * A Unity component that hands matchmaking to the source given through SetSource. Until a source
 * is set, Current is null, CancelRequest does nothing and RequestMatch throws.
 */
using UnityEngine;

namespace solnerex.core.matchmaking
{
    /// Requests matches through its source; Current is the request under way (null when there is none).
    public class MatchmakingProvider : MonoBehaviour
    {
        IMatchmakingSource source;

        public static MatchmakingProvider Find()
        {
            return Finder.FindOrThrow<MatchmakingProvider>();
        }

        public State Current { get { return source == null ? null : source.Current; } }

        /// <summary>
        /// Replacing the source changes what Current reports at once, because Current asks the
        /// source on every read and keeps no copy.
        /// </summary>
        public void SetSource(IMatchmakingSource source)
        {
            this.source = source;
        }

        public State RequestMatch(IRequest request)
        {
            if (source == null) throw new System.InvalidOperationException("The MatchmakingProvider has no source.");
            return source.RequestMatch(request);
        }

        public void CancelRequest()
        {
            if (source != null) source.CancelRequest();
        }
    }
}
