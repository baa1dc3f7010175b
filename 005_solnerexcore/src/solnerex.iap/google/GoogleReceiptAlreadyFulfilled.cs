using solnerex.core.data.JSON;

namespace solnerex.iap.google
{
    /// The server had already credited this Google Play receipt.
    [SolnerexJsonMessage]
    public class GoogleReceiptAlreadyFulfilled : NetworkMessageEvent
    {
    }
}
