namespace solnerex.core.rendererManagement
{
    /// Render layers of a card's states drawn over where the cards stand (96): the selection's effects place after it.
    public enum RenderState
    {
        Selection = 128,
    }
}
