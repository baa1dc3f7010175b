/*
 * Sets the Animator's Invalid flag when validation is enabled and the deck is neither client-valid
 * nor valid for the event.
 */
using UnityEngine;

namespace phoenix.data.DeckEditor
{

  public sealed class DeckSelectInvalidIconRenderer : Subscriber<DeckValidationData>
  {

    protected override void modelChanged()
    {
      var valid = !model.ValidationEnabled || model.ClientValid || model.ValidForEvent;
      GetComponent<Animator>().SetBool("Invalid", !valid);
    }
  }

} // namespace
