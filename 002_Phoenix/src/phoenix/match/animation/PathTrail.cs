using System.Collections;
using solnerex.core.animation.paths;
using UnityEngine;

namespace phoenix.match.animation
{
    /// <summary>
    /// Moves a trail object along the path while the play head is between the start and end times.
    /// </summary>
    [RequireComponent(typeof(PlayHead), typeof(PathAnimator))]
    class PathTrail : MonoBehaviour
    {
        /// <summary>
        /// Nothing checks that EndAt is above StartAt; if it is not, the trail is hidden again in
        /// the same frame it appears.
        /// </summary>
        public float StartAt;
        public float EndAt;
        [SerializeField]
        GameObject Trail;

        void Awake()
        {
            // Hidden from the first frame so the trail never shows before StartAt.
            Trail.gameObject.SetActive(false);
        }

        IEnumerator Start()
        {
            var playHead = GetComponent<PlayHead>();
            var animator = GetComponent<PathAnimator>();

            // Wait until the trail should begin.
            while (playHead.PlaybackTime < StartAt)
                yield return null;

            // Placed at StartAt itself, not the current time, before it is shown, so its first
            // visible pose is the start of its path.
            GlobalTransform startTransform = animator.GetTransformAtTime(StartAt);
            startTransform.ApplyToTransform(Trail.transform);
            Trail.gameObject.SetActive(true);

            while (playHead.PlaybackTime < EndAt)
            {
                GlobalTransform currentTransform = animator.GetTransformAtTime(playHead.PlaybackTime);
                currentTransform.ApplyToTransform(Trail.transform);
                yield return null;
            }

            Trail.gameObject.SetActive(false);
        }
    }
}
