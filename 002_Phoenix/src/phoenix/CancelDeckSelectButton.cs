/*
 * Click handler that runs a scene transition to the ModeSelect scene through the shared command
 * executor.
 */
namespace phoenix
{
  using UnityEngine;
  using solnerex.core;

  using phoenix.UI.globalNav;

  public class CancelDeckSelectButton : MonoBehaviour
  {
    public void handleClick()
    {
      SceneTransition transition = new SceneTransition ("ModeSelect");
      Finder.FindOrThrow<solnerex.core.commands.CommandExecutor> ().Execute (transition);
    }
  }
}
