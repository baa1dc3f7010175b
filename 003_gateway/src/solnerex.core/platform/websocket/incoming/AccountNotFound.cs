namespace solnerex.core.platform.websocket.incoming
{
  /// The account named in an invitation does not exist.
  public class AccountNotFound : TypedMessage
  {
    /// <summary>
    /// Read from the "username" field; the name that matched no account.
    /// </summary>
    [ JsonFx.Json.JsonName( "username" ) ] public string Username;
  }
}
