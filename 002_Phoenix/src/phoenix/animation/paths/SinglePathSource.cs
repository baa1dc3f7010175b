/*
 * Supplies the single serialized curve as the path, the same object on every call.
 */
using UnityEngine;

using solnerex.core.animation.paths;

namespace phoenix.animation.paths
{
  internal class SinglePathSource : PathSource
  {
    [SerializeField] private PathAnimator Curve;

    public override PathAnimator GetPath()
    {
      return Curve;
    }
  }
}
