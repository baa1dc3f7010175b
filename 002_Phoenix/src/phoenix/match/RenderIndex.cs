namespace phoenix.match
{
    /// Render layers read by the match's effects: where the cards stand once laid out, before the animation layers.
    public enum RenderIndex
    {
        Background = 96
    }
}
