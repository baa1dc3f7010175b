/*
 * Username and password, serialized as the "username" and "password" JSON fields of a digest
 * authentication request.
 */
using JsonFx.Json;

namespace solnerex.core.wargServer.authentication.digest
{
    /// The account's username and password.
    public class DigestCredentials : ICredentials
    {
        [JsonName("username")] public string Username { get; set; }
        [JsonName("password")] public string Password { get; set; }
    }
}
