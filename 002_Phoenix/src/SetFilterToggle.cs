/*
 * Mirrors a UI toggle into a filter model: when the toggle is on, every set number of the bound
 * set is added to the model's selected values, and when it is off, each one is removed.
 */
using deckeditor.data;
using solnerex.core.archetypes;
using phoenix.data;
using phoenix.data.sets;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


[RequireComponent (typeof (Toggle))]
public sealed class SetFilterToggle : Subscriber<SetFilterData> {

    private Toggle toggle;
    private Set set;

    /// <summary>
    /// Must run before any toggle or model change, because both of those paths read set and toggle.
    /// </summary>
    public void Initialize(Set set) {
        this.set = set;
        this.toggle = this.GetComponent<Toggle>();
        toggle.onValueChanged.AddListener(toggleChanged);
    }

    protected override void modelChanged() {
        toggleChanged(toggle.isOn);
    }

    private void toggleChanged(bool isOn) {
        if (isOn) {
            foreach (var setNumber in set.SetNumbers) {
                model.SelectedValues.Add(setNumber);
            }
        }
        else {
            foreach (var setNumber in set.SetNumbers) {
                model.SelectedValues.Remove(setNumber);
            }
        }
    }
}
