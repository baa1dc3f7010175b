using UnityEngine;
using UnityEngine.UI;

namespace phoenix.projects.phoenix.commerce
{
  /// A renderer that renders the number of packs of a certain type, that a player owns
  [RequireComponent(typeof(Text))]
  public class PackCountRenderer : VersionedView<OpenPackModel>
  {
    protected override void Start()
    {
      base.Start();
      // Model is assigned only here, after base.Start, so dirtyUpdate can only use it once Start
      // has run.
      Model = solnerex.core.Finder.FindOrThrow<OpenPackModel>();
    }

    /// (Re)calculates the number of packs of a certain type, that a player owns
    protected override void dirtyUpdate()
    {
      var packCount = Model.OwnedPackCount();

      // RequireComponent keeps a Text on this object, so this lookup does not return null.
      GetComponent<Text>().text = packCount.ToString();
    }
  }
}
