using System;

namespace solnerex.core.platform.json
{
    /// A member that is not written into a message's JSON.
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class JsonWriteIgnoreAttribute : JsonFx.Json.JsonIgnoreAttribute
    {
    }
}
