using solnerex.core.data.JSON;

namespace phoenix.commerce.messages.incoming
{
    /// The server sold the cards a SellArchetypes asked it to.
    [SolnerexJsonMessage]
    public class ArchetypesSold : NetworkMessageEvent
    {
    }
}
