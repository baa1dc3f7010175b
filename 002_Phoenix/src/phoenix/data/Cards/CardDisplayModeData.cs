/*
 * Data component holding a card display mode; the parameterless constructor leaves its default.
 */
namespace phoenix.data.Cards
{
  using solnerex.core.data.composition;

  public class CardDisplayModeData: DataComponent
  {
    public Mode Mode;

    public CardDisplayModeData(){}
    public CardDisplayModeData(Mode mode) {
      Mode = mode;
    }
  }
}
