/*
 * Binds a Toggle to the ownership filter: start hooks the listener, modelChanged hides the button
 * when the model cannot show unowned cards, and dirtyUpdate mirrors the model into the toggle.
 */
using deckeditor.data;
using solnerex.core.commands;
using phoenix.DeckEditor.composition.commands;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public sealed class ShowUnownedFilterButton : VersionedSubscriber<OwnershipData>
{
    private Toggle toggle;

    protected override void start()
    {
        base.start();

        toggle = GetComponent<Toggle>();
        toggle.isOn = false;
        toggle.onValueChanged.AddListener(ShowUnowned);
    }

    protected override void modelChanged()
    {
        base.modelChanged();
        if (!model.CanShowUnowned)
        {
            gameObject.SetActive(false);
        }
    }

    protected override void dirtyUpdate()
    {
        // The listener is removed while isOn is set, so syncing from the model does not call
        // ShowUnowned and run another command.
        toggle.onValueChanged.RemoveListener(ShowUnowned);
        toggle.isOn = (Model.DoShowUnowned && Model.DoShowOwned);
        toggle.onValueChanged.AddListener(ShowUnowned);
    }

    public void ShowUnowned(bool toggleOn)
    {
        Model.DoShowOwned = true;
        Model.DoShowUnowned = toggleOn;

        CommandUtil.Execute(new TurnOnCrafting(Model));
    }
}
