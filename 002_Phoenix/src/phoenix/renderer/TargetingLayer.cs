namespace phoenix.renderer
{
    /// Render layers of the requesters that move cards; the game reads its cards as this layer shows them (96).
    public enum TargetingLayer
    {
        /// <summary>
        /// RendererTags.CARD reads this value, so changing it moves the layer the game reads its
        /// cards at.
        /// </summary>
        CardTransitionLayer = 96,
    }
}
