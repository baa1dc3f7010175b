namespace phoenix.enums
{
    /// <summary>Draft and forge event modes, as the server's manifests name them.</summary>
    public enum DraftModes
    {
        PhoenixPvEDraft,
        PhoenixPvPDraft,
        PhoenixPvEForge,
        PhoenixPvPForge
    }
}
