namespace solnerex.core.rendererManagement
{
    /// The render layer a requester of the UI places its cards at; the scene sets its number (a higher one places later).
    public enum UILayer
    {
    }
}
