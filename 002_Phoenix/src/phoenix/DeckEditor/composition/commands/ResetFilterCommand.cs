/*
 * Resets the filter of type T in whichever composition is active: the deck edit scene's if one
 * exists, otherwise the collection view's.
 */
using solnerex.core.commands;
using solnerex.core.data.composition;
using System.Collections;
using UnityEngine;
using deckeditor.data;
using phoenix.CardView;

namespace phoenix.DeckEditor.composition.commands
{
	public class ResetFilterCommand<T> : Command
	where T : DeckEditFilterData
	{
		protected override IEnumerator execute()
		{
			DeckEditScene editScene = solnerex.core.Finder.TryFind<DeckEditScene>();
			// Without a deck edit scene, FindOrThrow throws if no CollectionViewProvider exists.
			DataComposition data = editScene == null ? solnerex.core.Finder.FindOrThrow<CollectionViewProvider>().GetComponent<SubscriptionProvider>().Data : editScene.Model.Composition;
			T filter;
			// A composition with no T filter is left alone, and the command ends at once.
			if (data.TryGetOne(out filter))
			{
				filter.Reset();
				yield return null;
			}
		}
	}
}
