using JsonFx.Json;

namespace solnerex.core.timers
{
    /// One of an entity's timers under its name, as the server lists them.
    public class NamedTimer
    {
        [JsonName("name")]
        public string Name { get; set; }

        [JsonName("timer")]
        public Timer Timer { get; set; }
    }
}
