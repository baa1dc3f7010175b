using JsonFx.Json;
using solnerex.core.data.JSON;

namespace solnerex.core.match.sequence.messages
{
    /// A named sequence of the server begins: the messages sent with its id belong to it until its StopSequence.
    /// A sequence begun inside another comes wrapped in the outer one's SequenceMessage.
    [SolnerexJsonMessage(false)]
    public class StartSequence : NetworkMessageEvent, IGameMessage
    {
        [JsonName("gameID")]
        public GameID GameID { get; set; }

        [JsonName("sequenceID")]
        public SequenceID SequenceID;

        [JsonName("name")]
        public string Name;

        /// What the server tells of the sequence (who controls it...), as attributes.
        [JsonName("attributes")]
        public attributes.ReadOnlyAttributes Attributes;

        public override string ToString() { return string.Format("StartSequence {0} '{1}'", SequenceID, Name); }
    }
}
