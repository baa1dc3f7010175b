/*
 * Outgoing ping stamped with PlatformUtil's UTC time as "time", and marked as not requiring
 * authentication.
 */
using solnerex.core.platform.util;
namespace solnerex.core.platform.websocket.outgoing
{
  public class Ping : OutgoingWebSocketMessage
  {

    public Ping () : base( "Ping" )
    {
      Body[ "time" ] = PlatformUtil.GetUtcTime();
    }

    public override bool RequiresAuthentication
    {
      get { return false; }
    }
  }
}
