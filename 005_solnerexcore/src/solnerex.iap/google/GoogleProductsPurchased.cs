using solnerex.core.data.JSON;

namespace solnerex.iap.google
{
    /// The server verified a Google Play receipt and credited its products.
    [SolnerexJsonMessage]
    public class GoogleProductsPurchased : NetworkMessageEvent
    {
    }
}
