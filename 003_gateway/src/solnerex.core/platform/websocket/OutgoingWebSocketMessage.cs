using solnerex.core.platform.json;
using JsonFx.Json;
using UnityEngine;
namespace solnerex.core.platform.websocket
{
  /// Base class for all messages the Client sends OUT.
  [ JsonName( "v" ) ]
  public class OutgoingWebSocketMessage : WebSocketMessage
  {
    public OutgoingWebSocketMessage( string type ): base( type ) {}

    /// Default is true.  Override to false for non-authenticated messages.
    [ JsonWriteIgnore ]
    public virtual bool  RequiresAuthentication
    {
      // Marked JsonWriteIgnore, so this flag is never written into the serialized message.
      get { return true; }
    }
  }
}
