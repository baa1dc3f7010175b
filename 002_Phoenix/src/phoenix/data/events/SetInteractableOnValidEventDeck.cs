/*
 * Applies the validity status from the base class by enabling or disabling the Selectable on the
 * same object.
 */
using UnityEngine.UI;

namespace phoenix.data.events
{
    public class SetInteractableOnValidEventDeck : SetStatusOnValidEventDeck
    {
        protected override void setStatusFromValidity(bool status)
        {
            this.GetComponent<Selectable>().interactable = status;
        }
    }
}
