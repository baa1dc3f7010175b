using JsonFx.Json;
using solnerex.core.data.JSON;


namespace solnerex.core.progression
{
    /// <summary>
    /// Data about a deck, as exchanged in JSON messages.
    /// </summary>
    [SolnerexJsonMessage(false)]
    public class DeckInfo
    {
        /// <summary>
        /// JSON keys come from JsonName, so renaming a field keeps the key.
        /// </summary>
        [JsonName("colors")]
        public phoenix.enums.Colors[] Colors;
        [JsonName("name")]
        public string Name;
        [JsonName("id")]
        public deck.DeckID ID;
    }
}
