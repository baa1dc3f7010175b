namespace phoenix.renderer
{
    /// The render layers the game reads its cards at.
    public static class RendererTags
    {
        /// The cards as the board, and the transitions over it, show them.
        public const int CARD = (int)TargetingLayer.CardTransitionLayer;
    }
}
