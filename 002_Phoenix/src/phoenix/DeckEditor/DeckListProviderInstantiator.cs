/*
 * Keeps one instantiated child view for each ArchetypeStack found in the model's compositions.
 * dirtyUpdate compares the current stacks with the set from its previous run. It destroys views
 * for stacks that left and instantiates a prefab chosen by PrefabProvider for stacks that arrived.
 * It then reassigns data and sibling order for every current stack. The items map and oldItems
 * must hold the same stacks, because removal looks each old stack up in items.
 */
using phoenix.data;
using phoenix.data.deck;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using solnerex.core.data.composition;
using phoenix.deckEditor;
using solnerex.core.ui;

namespace phoenix.DeckEditor
{
	[RequireComponent(typeof(PrefabProvider))]
	public class DeckListProviderInstantiator : VersionedView<IVersionedList<DataComposition>>
	{
		PrefabProvider _provider;

		/// <summary>
		/// Maps each stack to its live view; its keys match oldItems whenever dirtyUpdate finishes.
		/// </summary>
		Dictionary<ArchetypeStack, SubscriptionProvider> items = new Dictionary<ArchetypeStack, SubscriptionProvider>();
		/// <summary>
		/// Stacks seen on the previous dirtyUpdate, used as the baseline for the next comparison.
		/// </summary>
		HashSet<ArchetypeStack> oldItems = new HashSet<ArchetypeStack>();
		/// <summary>
		/// Scratch sets reused on each run; e.g. old {A,B} and current {B,C} give removed {A} and
		/// new {C}.
		/// </summary>
		HashSet<ArchetypeStack> newItems = new HashSet<ArchetypeStack>();
		HashSet<ArchetypeStack> removedItems = new HashSet<ArchetypeStack>();

		/// <summary>
		/// Looked up lazily and cached; RequireComponent keeps the component present.
		/// </summary>
		PrefabProvider provider
		{
			get
			{
				if (_provider == null)
				{
					_provider = GetComponent<PrefabProvider>();
				}
				return _provider;
			}
		}

		protected override void dirtyUpdate()
		{
			// This is a lazy query, so each of the four passes below calls GetOne again on every
			// composition.
			IEnumerable<ArchetypeStack> archetypeStacks = Model.Select(x => x.GetOne<ArchetypeStack>());

			removedItems.Clear();
			removedItems.UnionWith(oldItems);
			removedItems.ExceptWith(archetypeStacks);

			newItems.Clear();
			newItems.UnionWith(archetypeStacks);
			newItems.ExceptWith(oldItems);

			foreach (ArchetypeStack stack in removedItems)
			{
				// Destroys the child object and drops the map entry, so the stack gets a fresh
				// view if it returns later.
				Destroy(items[stack].gameObject);
				items.Remove(stack);
			}

			if (!CollectionUtil.IsEmpty(removedItems))
			{
				//tell unity to update UI after deleting element from scrollable area (so it doesn't scroll down).
				Canvas.ForceUpdateCanvases();

				var parentScrollRect = GetComponentInParent<ScrollRect>();
				// Only a vertical list already at the bottom (normalized position 0 or below) is
				// pinned back to 0 after the layout refresh.
				if (parentScrollRect != null && parentScrollRect.vertical && parentScrollRect.verticalNormalizedPosition <= 0)
				{
					parentScrollRect.verticalNormalizedPosition = 0;
				}
			}

			foreach (ArchetypeStack stack in newItems)
			{
				DataComposition data = stack.Composition;
				SubscriptionProvider providerInstance = null;
				providerInstance = provider.GetPrefabForData(data);
				// The prefab is cloned under this transform, and the clone, not the prefab, is
				// stored.
				providerInstance = GameObjectUtil.Instantiate(providerInstance, transform);

				items.Add(stack, providerInstance);
			}

			foreach (ArchetypeStack stack in archetypeStacks)
			{
				DataComposition data = stack.Composition;
				// Every current stack gets its data reassigned, so existing views also pick up a
				// changed composition.
				items[stack].Data = data;
				// Sibling order follows the model's list index, so the views appear in model
				// order.
				items[stack].transform.SetSiblingIndex(Model.IndexOf(data));
			}

			oldItems.Clear();
			oldItems.UnionWith(archetypeStacks);
		}
	}
}
