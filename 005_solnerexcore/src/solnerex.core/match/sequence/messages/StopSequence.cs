using JsonFx.Json;
using solnerex.core.data.JSON;

namespace solnerex.core.match.sequence.messages
{
    /// The sequence of that id is complete; it comes as the last message of the sequence (in its SequenceMessage).
    [SolnerexJsonMessage(false)]
    public class StopSequence : NetworkMessageEvent, IGameMessage
    {
        [JsonName("gameID")]
        public GameID GameID { get; set; }

        [JsonName("sequenceID")]
        public SequenceID SequenceID;

        public override string ToString() { return string.Format("StopSequence {0}", SequenceID); }
    }
}
