/*
 * Runs the base contextual animation command for the context named GenericOutroContext, with 30f.
 */
using phoenix.animation.commands;

namespace phoenix
{
    public class PlayGenericOutroAnimation : PlayContextualBlockingAnimations
    {
        public PlayGenericOutroAnimation() : base("GenericOutroContext", 30f) { }
    }
}
