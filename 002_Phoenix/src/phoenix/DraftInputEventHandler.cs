/*
 * Handles card input during a draft. Submitting a card in the pick view selects it from the active
 * source. Input is blocked while the collection area rebuilds, and then focus moves to the first
 * usable card. Submitting a tile moves one copy between the active source and its counterpart,
 * unless the advanced deck builder is disabled or the mode is not draft. Select and cancel do
 * nothing.
 */
using phoenix.data;
using phoenix.data.draft;
using phoenix.enums;
using phoenix.UI;
using phoenix.UI.itemlist;
using solnerex.core.archetypes;
using solnerex.core;
using solnerex.core.input;
using solnerex.core.input.compositeModule;
using phoenix.input;
using UnityEngine;
using UnityEngine.EventSystems;
using solnerex.core.commands;
using System.Collections;
using UnityEngine.UI;
using JsonFx.Linq;
using phoenix.data.draft.renderer;
using solnerex.core.util;
using phoenix.preferences;

namespace phoenix {
	
	public class DraftInputEventHandler : MonoBehaviour,
										  IDetailedCardInputEventHandler<ArchetypeComponent>,
										  ITileCardInputEventHandler
	{
		[SerializeField] private DraftCardAreaInstantiator collectionAreaInstantiator;
		[SerializeField] private CardTileItemListArea deckTileListArea;

		private DraftModeProvider draftProvider;
		private GameModeData gameModeData;
		private void Start() {
			draftProvider = Finder.FindOrThrow<DraftModeProvider> ();
			gameModeData = this.GetComponentOrThrow<SubscriptionProvider> ().Data.GetOne<GameModeData> ();
		}

		public void HandleSelectOnCard(ArchetypeComponent archetype, BaseEventData eventData) {
		}

		public void HandleSubmitOnCard(ArchetypeComponent archetype, BaseEventData eventData) {
			Selectable toSelectAfterPick = null;

			// The closure captures toSelectAfterPick so the refresh step can store the card to
			// focus. The last step selects it only when it is non-null.
			StartCoroutine(new AtomicAction(() => draftProvider.SelectItem(archetype.ArchetypeID, draftProvider.DraftData.ActiveSource))
				.Then(getFirstCardAfterRefresh ((Selectable a) => {
					toSelectAfterPick = a;
				}))
				.WithBlockingInputContext()
				.Then(_ => toSelectAfterPick != null,
					() => EventSystem.current.SelectIfAllowed(toSelectAfterPick)));
		}

		public void HandleCancelOnCard(ArchetypeComponent archetype, BaseEventData eventData) {
		}

		public void HandleSubmitOnTile(ArchetypeComponent archetype, BaseEventData eventData) {
		    if (Prefs.Instance.DisableAdvancedDeckBuilder.Get().Get()) {
		        return;
		    }

			if (gameModeData.Mode != GameModes.Draft) {
				return;
			}
			// The counterpart is chosen from the active source: when Deck is active it is
			// Selection, and otherwise it is Deck.
			ArchetypeSourceData.Sources source = draftProvider.DraftData.ActiveSource == ArchetypeSourceData.Sources.Deck
												? ArchetypeSourceData.Sources.Selection
												: ArchetypeSourceData.Sources.Deck;
			// When the active source holds exactly one copy, the tile area is notified before the
			// move, while the item still exists.
			if (draftProvider.DraftData.GetCount (draftProvider.DraftData.ActiveSource, archetype.ArchetypeID) == 1) {
				deckTileListArea.OnItemWillBeRemoved ((PhoenixCardArchetype)archetype);
			}
			draftProvider.MoveItem (archetype.ArchetypeID, source, draftProvider.DraftData.ActiveSource);
		}

		public void HandleCancelOnTile(ArchetypeComponent archetype, BaseEventData eventData) {
		}

		private IEnumerator getFirstCardAfterRefresh(System.Action<Selectable> storeFirstCard) {
			DraftCardArea collectionArea = collectionAreaInstantiator.GetComponentInChildren<DraftCardArea>();
			VersionedParentTransform collectionAreaVersionedTransform = collectionArea.GetComponentOrThrow<VersionedParentTransform>();
			ulong cachedTransformVersion = collectionAreaVersionedTransform.Version;
			// The code waits for two version changes, so the lookup runs only after two rebuilds
			// of the area.
			yield return new While(() => collectionAreaVersionedTransform.Version == cachedTransformVersion);
			ulong cachedTransformVersion2 = collectionAreaVersionedTransform.Version;
			yield return new While(() => collectionAreaVersionedTransform.Version == cachedTransformVersion2);
			Selectable[] childSelectables;
			// It then skips frames until at least one Selectable child exists.
			do {
				yield return null;
				childSelectables = collectionAreaVersionedTransform.GetComponentsInChildren<Selectable>();
			} while(childSelectables.Length == 0);
			// If no child is both active and interactable, null is stored and nothing is selected.
			Selectable toSelect = childSelectables.FirstOrDefault(s => s.IsActive() && s.interactable);
			storeFirstCard(toSelect);
		}
    }
}
