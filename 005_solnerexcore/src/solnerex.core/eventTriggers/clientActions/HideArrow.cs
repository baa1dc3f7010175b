using JsonFx.Json;

namespace solnerex.core.eventTriggers.clientActions
{
    /// The client takes a tutorial arrow away.
    public sealed class HideArrow : ClientAction
    {
        [JsonName("handle")]
        public ArrowID Handle;

        public HideArrow()
        {
        }

        public HideArrow(ArrowID handle)
        {
            Handle = handle;
        }
    }
}
