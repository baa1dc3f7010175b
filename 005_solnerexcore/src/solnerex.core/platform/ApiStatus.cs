namespace solnerex.core.platform
{
    /// How the platform answered a request.
    public enum ApiStatus
    {
        STATUS_OK = 200,
        STATUS_DENIED = 401,
        STATUS_FORBIDDEN = 403,
        STATUS_UNKNOWN = -1
    }
}
