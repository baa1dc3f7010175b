using System;
using System.Linq;
using deckeditor.data;
using solnerex.core;
using solnerex.core.commands;
using phoenix.DeckEditor.commands;
using phoenix.enums;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Toggle))]
public abstract class FilterButton<T, V> : VersionedSubscriber<T> where T : EnumFilterData<V> where V : struct
{
	[SerializeField]
	protected V ButtonValue;

	private Toggle toggle;

	protected override void start()
	{
		base.start();
		toggle = GetComponent<Toggle>();
		toggle.onValueChanged.AddListener(toggleChanged);
	}

	private void toggleChanged(bool isOn)
	{
		//this isn't legacy - uses a filter registree comparison type to get Hash code and equal functions for rarities and other 
		//enums we plan top filter on in the deck editor. It should be used on enums only - but is generic for multiple.
		if (isOn)
		{
			// Checking adds ButtonValue; unchecking removes it only if present.
			model.SelectedValues.Add(ButtonValue);
		}
		else if (Model.SelectedValues.Contains(ButtonValue))
		{
			Model.SelectedValues.Remove(ButtonValue);
		}
	}

	protected override void dirtyUpdate()
	{
		// Keeps the toggle in step when the selection changes elsewhere.
		toggle.isOn = Model.SelectedValues.Contains(ButtonValue);
	}
}
