/*
 * Sigil name key, used to pick the button and label, and the number a click selects.
 */
namespace phoenix.match.data
{
  using solnerex.core.data.composition;

  public class SigilChoiceData : VersionedDataComponent
  {
    public string SigilName;
    public int SelectionNumber;

    public SigilChoiceData(string runeName, int selectionNumber) {
      SigilName = runeName;
      SelectionNumber = selectionNumber;
    }
  }
}
