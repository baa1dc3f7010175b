using UnityEngine;

using solnerex.core.animation.paths;

namespace phoenix.animation.paths
{
  // Where an effect's instance finds the path its projectile follows.
  public abstract class PathSource : MonoBehaviour
  {
    /// <summary>
    /// Each concrete source decides which animator supplies the projectile's path.
    /// </summary>
    public abstract PathAnimator GetPath();
  }
}
