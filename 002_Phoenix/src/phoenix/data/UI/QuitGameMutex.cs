/*
 * Reports that a quit is under way once Initialize has been called, or while the current match is
 * playing its end animation.
 */
using solnerex.core;
using phoenix.data.UI;

namespace phoenix.data.UI
{
  class QuitGameMutex : UnityEngine.MonoBehaviour
  {
    private CurrentMatch currentMatch;
    private bool quitInitiated = false;


    void Start () {
      Finder.FindOrThrow<CurrentMatch> (out this.currentMatch);
    }

    public void Initialize () {
        this.quitInitiated = true;
    }

    /// <summary>
    /// Needs Start to have found CurrentMatch before this is read.
    /// </summary>
    public bool QuitInitiated { get {return this.currentMatch.EndAnimating || this.quitInitiated;}}

  }
}
