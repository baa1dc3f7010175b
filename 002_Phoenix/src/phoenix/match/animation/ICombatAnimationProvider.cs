using solnerex.core.animation.paths;

namespace phoenix.match.animation
{
    /// Gives the path a fighting card takes: into the fight, or back out of it.
    public interface ICombatAnimationProvider
    {
        /// <summary>
        /// True gives the path into the fight, false the path back out.
        /// </summary>
        PathAnimator GetAnimation(bool intro);
    }
}
