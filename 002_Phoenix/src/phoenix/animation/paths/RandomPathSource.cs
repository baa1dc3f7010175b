using UnityEngine;

using solnerex.core.animation.paths;

namespace phoenix.animation.paths
{
  // A source for a random path amongst a few predefined options
  internal class RandomPathSource : PathSource
  {
    [SerializeField] private PathAnimator[] Curves;

    public override PathAnimator GetPath()
    {
      // The integer Random.Range excludes its upper bound, so any entry can be picked; Curves must
      // not be empty.
      return Curves[Random.Range(0, Curves.Length)];
    }
  }
}
