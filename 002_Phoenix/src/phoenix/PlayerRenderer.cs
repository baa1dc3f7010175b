using phoenix.data.league;
using phoenix.enums;
using UnityEngine;

namespace phoenix
{
  /// <summary>
  /// Display info about a player within the league (currently the badge image and the "No Badge" image)
  /// </summary>
  public class PlayerRenderer : Subscriber<LeagueStatusData>
  {
    [SerializeField] private GameObject noBadge;
    [SerializeField] private GameObject badge;

    /// <summary>
    /// Exactly one of the two objects is active: noBadge only while the tier equals
    /// League.InPlacement.
    /// </summary>
    protected override void modelChanged()//update all the rendering
    {
      noBadge.SetActive( League.InPlacement == Model.Tier.League);
      badge.SetActive( League.InPlacement != Model.Tier.League);

    }
  }
}
