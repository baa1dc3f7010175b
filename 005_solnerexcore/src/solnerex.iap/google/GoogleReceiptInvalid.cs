using solnerex.core.data.JSON;

namespace solnerex.iap.google
{
    /// Google Play rejected the receipt: nothing is credited.
    [SolnerexJsonMessage]
    public class GoogleReceiptInvalid : NetworkMessageEvent
    {
    }
}
