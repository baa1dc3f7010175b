namespace phoenix.enums
{
    /// <summary>The currency an event button pays with.</summary>
    public enum EventButtonMode
    {
        PhoenixBux
    }
}
