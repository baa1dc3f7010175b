/*
 * Outgoing request for invitations; it sends only its type, with no body fields.
 */
using solnerex.core.platform.websocket;
namespace solnerex.core.platform.websocket.outgoing
{
  public class GetInvitations : OutgoingWebSocketMessage
  {

    public GetInvitations (  ): base( "GetInvitations" ) {}

  }
}
