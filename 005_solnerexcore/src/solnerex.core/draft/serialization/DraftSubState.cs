namespace solnerex.core.draft.serialization
{
    /// The step of a draft a player is at, named by its "type".
    [Newtonsoft.Json.JsonConverter(typeof(SubclassReader))]
    public abstract class DraftSubState
    {
    }
}
