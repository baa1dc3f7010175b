using UnityEngine;

using UnityEngine.UI;

using phoenix.data.Cards;

namespace phoenix.cards.renderComponents
{
  /// Renders the flavor text of a card
  internal sealed class FlavorText : VersionedSubscriber<CardTextLookup>
  {
    // A reference to the text
    private Text text;

    private void Awake()
    {
      text = GetComponent<Text>();
    }

    /// (Re)calculates the card's text
    protected override void dirtyUpdate()
    {
      var flavor = model.FlavorText;
      // The UI Text breaks lines on "\n", so "<br>" markup is converted to it. A null FlavorText
      // would throw here.
      text.text = flavor.Replace("<br>", "\n");
    }
  }
}
