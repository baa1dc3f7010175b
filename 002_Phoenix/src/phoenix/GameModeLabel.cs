/*
 * Localizes the game mode name into the attached Text using the key gameMode.select.<lowercased
 * mode name>.title, refreshed on each model change.
 */
namespace phoenix
{
  using phoenix.enums;
  using phoenix.data;
  using UnityEngine;
  using UnityEngine.UI;

  [RequireComponent(typeof(Text))]
  public sealed class GameModeLabel : VersionedSubscriber<GameModeData>
  {
    protected override void dirtyUpdate()
    {
      string modeName = string.Format(
        "gameMode.select.{0}.title", 
        EnumUtil.GetName<GameModes>(Model.Mode).ToLower()
      );
      GetComponent<Text>().text = L.LT(modeName);
    }
  }
}
