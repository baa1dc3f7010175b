using solnerex.core.data.composition;
using phoenix.enums;

namespace phoenix.data.context
{
  /// <summary>
  /// Context object for Campaign.
  /// </summary>
  public class CampaignContext : DataComponent
  {
    /// <summary>
    /// If the player won the last match.
    /// </summary>
    public bool WonMatch;
  }
}
