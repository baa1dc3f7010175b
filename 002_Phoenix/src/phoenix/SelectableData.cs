/*
 * Holds two flags for a UI selectable: Interactable, which starts true, and AutoSelect, which
 * starts false. Each setter calls markDirty only when the value actually changes, so versioned
 * subscribers see a new version only on real changes.
 */
using solnerex.core.data.composition;

namespace phoenix
{
  /// <summary>
  /// DataComponent controlling features for a UI Selectable.
  /// </summary>
  public sealed class SelectableData : VersionedDataComponent
  {
    public bool Interactable
    {
      get { return interactable; }
      set
      {
        if (interactable != value)
        {
          interactable = value;
          markDirty();
        }
      }
    }

    public bool AutoSelect
    {
      get { return autoSelect; }
      set
      {
        if (autoSelect != value)
        {
          autoSelect = value;
          markDirty();
        }
      }
    }

    public override DataComponent Clone()
    {
      // The initializer writes the backing fields directly and skips the setters, so cloning does
      // not call markDirty.
      var clone = new SelectableData { interactable = interactable, autoSelect = autoSelect };
      return clone;
    }

    public override string ToString()
    {
      return base.ToString() + ": Interactable = " + interactable + ", AutoSelect = " + autoSelect;
    }

    bool autoSelect;
    bool interactable = true;
  }
}
