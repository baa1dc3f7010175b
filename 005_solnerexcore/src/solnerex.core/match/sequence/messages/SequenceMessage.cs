using JsonFx.Json;
using solnerex.core.data.JSON;
using JsonConverter = Newtonsoft.Json.JsonConverterAttribute;

namespace solnerex.core.match.sequence.messages
{
    /// A game message sent as a step of a server sequence; the sequence's id goes with it (none for a message made up on the client).
    [SolnerexJsonMessage(false)]
    public class SequenceMessage : NetworkMessageEvent, IGameMessage
    {
        public SequenceMessage(SequenceID sequenceID, IGameMessage msg)
        {
            SequenceID = sequenceID;
            Msg = msg;
        }

        [JsonName("sequenceID")]
        public SequenceID SequenceID;

        [JsonName("msg"), JsonConverter(typeof(TypedMessageConverter))]
        public IGameMessage Msg;

        [JsonIgnore]
        public GameID GameID { get { return Msg == null ? null : Msg.GameID; } }

        public override string ToString() { return string.Format("SequenceMessage {0}: {1}", SequenceID, Msg); }
    }
}
