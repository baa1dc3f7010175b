// Stand-in for UnityEngine.AnimationState: the playing state of one clip of a legacy Animation, and its time.
namespace UnityEngine
{
    public sealed class AnimationState
    {
        public float time { get; set; }
    }
}
