/*
 * Network event with no payload; only its arrival matters.
 */
using solnerex.core.data.JSON;

namespace phoenix.commerce.messages
{
    [SolnerexJsonMessage(false)]
    public class PhoenixRMTBonusAlreadyIssued : NetworkMessageEvent
    {
    }
}
