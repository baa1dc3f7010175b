using JsonFx.Json;

namespace solnerex.core.match.selection
{
    /// One target of an action the server offers, read by its class name as "type"; each kind of target is chosen at a
    /// node of its own.
    public abstract class TargetInformation
    {
        /// Whether the target is chosen along with the others of its action (those not selected are left out).
        [JsonName("selected")]
        public bool Selected = true;
    }
}
