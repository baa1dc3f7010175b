namespace phoenix.renderer.configData
{
    /// The configuration of a card shown in a match: also whether it may show a design-change hint.
    public class PhoenixMatchConfiguration : PhoenixConfiguration
    {
        public bool Hintable;
    }
}
