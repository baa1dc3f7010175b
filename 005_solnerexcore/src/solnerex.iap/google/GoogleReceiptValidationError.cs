using solnerex.core.data.JSON;

namespace solnerex.iap.google
{
    /// The server could not validate the receipt: its error, and the signature as it received and decoded it.
    [SolnerexJsonMessage]
    public class GoogleReceiptValidationError : NetworkMessageEvent
    {
        public string error;
        public string originalSignature;
        public byte[] decodedSignature;
    }
}
