using phoenix.renderer;

namespace phoenix.match
{
    /// The render layers the match's commands read the cards at.
    public static class EditorCards
    {
        /// The cards as the board lays them out, below the moves and effects over them.
        public const int Board = 64;

        /// The cards as they are shown, moves and effects included.
        public const int Animation = (int)TargetingLayer.CardTransitionLayer;
    }
}
