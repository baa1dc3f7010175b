/*
 * Versioned display mode, detailed by default. The setter calls markDirty, and the constructor
 * goes through the setter, so creating an instance calls markDirty too.
 */
namespace phoenix.renderer.configData
{
  using solnerex.core.data.composition;

  public class ModeData : VersionedDataComponent
  {
    public enum DisplayMode {
      Detailed,
      Simple
    };

    DisplayMode mode = DisplayMode.Detailed;

    public ModeData(DisplayMode mode = DisplayMode.Detailed) {
      Mode = mode;
    }

    public DisplayMode Mode {
      get {
        return mode;
      }
      set {
        mode = value;
        markDirty();
      }
    }

  }
}
