using System.Linq;
using UnityEngine;

namespace solnerex.core.animation
{
    /// Questions asked of an animator before setting its parameters.
    public static class AnimatorExtensions
    {
        /// Whether the animator has a parameter of that name hash.
        public static bool HasProperty(this Animator animator, int nameHash)
        {
            return animator.parameters.Any(parameter => parameter.nameHash == nameHash);
        }
    }
}
