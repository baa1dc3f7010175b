/*
 * Pushes the search box text into `TextSearchFilterData.SearchQuery` with a delay while typing,
 * and at once when editing ends. Each keystroke resets the timer. While the field has focus, a
 * push happens once `refreshDelay` seconds pass without a keystroke or earlier push. Commas are
 * stripped before storing, and `dirtyUpdate` copies outside changes, such as `ResetText`, back
 * into the field.
 */
using System;
using solnerex.core;
using UnityEngine;
using UnityEngine.UI;
using phoenix.DeckEditor.commands;
using deckeditor.data;

[RequireComponent(typeof(InputField))]
public sealed class DeckTextFilterInput : VersionedSubscriber<TextSearchFilterData>
{
    InputField input;
	private float lastRefresh;
	private string cachedSearchTerm = String.Empty;
	private float refreshDelay = 1.0f;

	protected override void start()
    {
        base.start();

        input = GetComponent<InputField>();
		input.onValueChanged.AddListener(onTextChanged);
		input.onEndEdit.AddListener(UpdateFilterText);
	}

	protected override void update()
	{
		base.update();
		// E.g. a key at t = 3.0 holds the push until after t = 4.0; after that, one push per
		// second while focused.
		if (input.isFocused && Time.time > lastRefresh + refreshDelay)
		{
			lastRefresh = Time.time;

			UpdateFilterText(input.text);
		}
	}

	private void onTextChanged(string newValue)
	{
		lastRefresh = Time.time;
	}

	private void UpdateFilterText(string value)
	{
		if (value != cachedSearchTerm)
		{
			// Commas are removed from the stored query, so the query never contains one.
			cachedSearchTerm = value.Replace(",", String.Empty);
			model.SearchQuery = cachedSearchTerm;
		}
	}

	protected override void dirtyUpdate()
    {
        string remoteText = model.SearchQuery ?? String.Empty;

        if (input.text != remoteText)
        {
            input.text = remoteText;
        }
    }

    public void ResetText()
    {
        model.SearchQuery = String.Empty;
    }
}
