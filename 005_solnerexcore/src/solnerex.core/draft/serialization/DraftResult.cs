namespace solnerex.core.draft.serialization
{
    /// How a finished draft ended for the player (won, lost...), named by its "type".
    [Newtonsoft.Json.JsonConverter(typeof(SubclassReader))]
    public abstract class DraftResult
    {
    }
}
