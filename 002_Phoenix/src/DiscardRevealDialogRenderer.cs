using System.Collections;
using System.Collections.Generic;
using solnerex.core.data.composition;
using solnerex.core.match;

/// The reveal dialog listing a discard pile's cards, its header (title, count) shown from the composition it is given.
public class DiscardRevealDialogRenderer : RevealDialogRenderer
{
	public IEnumerator OpenDialogWithComposition(IEnumerable<EntityComponent> entitiesToReveal, bool showCloseButton, bool collapse, DataComposition composition)
	{
		var provider = GetComponent<SubscriptionProvider>();
		// Without a SubscriptionProvider the composition is ignored and the dialog still opens.
		if (provider != null)
		{
			provider.Data = composition;
		}
		// Data is assigned at call time, before the returned enumerator runs.
		return OpenDialog(entitiesToReveal, showCloseButton, collapse);
	}
}
