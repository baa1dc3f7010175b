/*
 * Button handler that finds the current event data and quits its game when Resign is called.
 */
using solnerex.core;
using solnerex.core.session;
using phoenix.data.events;
using UnityEngine;

namespace phoenix.data.events.renderer
{

  public class ResignEventButton:MonoBehaviour
  {
    public ResignEventButton()
    { }

    public void Resign()
    {
      EventData evnt;
      Finder.TryFind(out evnt);
      evnt.QuitGame();
    }
  }

} // namespace
