using UnityEngine;

namespace phoenix
{
    public static class TransformExtensions
    {
        /// Puts a transform just set under a new parent at the parent's origin, unrotated and unscaled.
        public static void ToIdentityTransform(this Transform transform)
        {
            transform.localPosition = Vector3.zero;
            transform.localRotation = Quaternion.identity;
            transform.localScale = Vector3.one;
        }
    }
}
