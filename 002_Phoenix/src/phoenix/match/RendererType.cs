namespace phoenix.match
{
    /// The render layers a played card is read at.
    public static class RendererType
    {
        /// The card as the hand shows it, dragged out of it included.
        public const int HandCard = (int)MatchCardLayer.ClickAndDrag;
    }
}
