using JsonFx.Json;

namespace solnerex.core.tips.network.jsonTypes
{
    /// Which attribute a tip looks at (its key) and the values that make it hold.
    public class AttributeMask
    {
        [JsonName("key")]
        public int key;

        /// <summary>
        /// Starts empty, so a mask read without values has none rather than null.
        /// </summary>
        [JsonName("values")]
        public string[] values = new string[0];
    }
}
