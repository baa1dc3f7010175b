/*
 * Runs the base contextual animation command for the context named GenericIntroContext, with 30f.
 */
using phoenix.animation.commands;

namespace phoenix
{
    public class PlayGenericIntroAnimation : PlayContextualBlockingAnimations
    {
        public PlayGenericIntroAnimation() : base("GenericIntroContext", 30f) { }
    }
}
