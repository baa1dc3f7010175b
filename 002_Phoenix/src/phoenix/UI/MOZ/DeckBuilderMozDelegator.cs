/*
 * Each frame, picks which content controller should show the sibling watcher's current MOZ source
 * and activates only that one. Sources are tested in a fixed order: no source, zoomed card, deck,
 * sideboard or purchase tiles, sources without an archetype stack, then everything else.
 * Activating a controller hands it the source and deactivates the others while clearing their
 * source. The managed set is fixed in Awake, so the zoom-only flag must be set before then.
 */
using UnityEngine;
using solnerex.core.ui.moz;

namespace phoenix.UI.MOZ
{
    [RequireComponent(typeof(PhoenixMozWatcher))]
    public class DeckBuilderMozDelegator : MonoBehaviour
    {
        [SerializeField]
        private PhoenixMozContentController controllerForDeckTiles;

        [SerializeField]
        private PhoenixMozContentController controllerForZoom;

        [SerializeField]
        private PhoenixMozContentController controllerForNonStacks;

        [SerializeField]
        private PhoenixMozContentController controllerForOther;

        /// <summary>
        /// When set, only the zoom controller is managed; the others are never toggled by this
        /// component.
        /// </summary>
        [SerializeField]
        private bool zoomOnlyMoz;

        /// <summary>
        /// Routes deck, sideboard and purchase tiles to the non-stack controller instead of the
        /// deck-tile controller.
        /// </summary>
        [SerializeField]
        private bool treatDeckTilesAsNonStacks;

        public PhoenixMozWatcher MozWatcher { get; private set; }

        private PhoenixMozContentController[] allMozContentControllers;

        private void Awake()
        {
            MozWatcher = GetComponent<PhoenixMozWatcher>();
            if (zoomOnlyMoz)
            {
                // In zoom-only mode a non-zoom source asks for a controller outside this array, so
                // the zoom controller is simply switched off.
                allMozContentControllers = new[]{controllerForZoom };
            }
            else
            {
                // Slots may be left null; activation skips them.
                allMozContentControllers = new[] { controllerForDeckTiles, controllerForZoom, controllerForNonStacks, controllerForOther };
            }
        }

        private void OnDisable()
        {
            // Disabling this component turns every managed controller off and clears their
            // sources.
            activateMozContentController(null, null);
        }

        void Update()
        {
            if (MozWatcher.CurrentMozSource == null)
            {
                activateMozContentController(null, null);
            }
            else if (isZoomedSource(MozWatcher.CurrentMozSource))
            {
                // Zoom is tested before the tile check, so a zoomed source that also carries deck
                // archetype data goes to the zoom controller.
                activateMozContentController(controllerForZoom, MozWatcher.CurrentMozSource);
            }
            else if (isSourceForDeckTiles(MozWatcher.CurrentMozSource))
            {
                if (treatDeckTilesAsNonStacks)
                {
                    activateMozContentController(controllerForNonStacks, MozWatcher.CurrentMozSource);
                }
                else
                {
                    activateMozContentController(controllerForDeckTiles, MozWatcher.CurrentMozSource);
                }
            }
            else if (isNonStack(MozWatcher.CurrentMozSource))
            {
                activateMozContentController(controllerForNonStacks, MozWatcher.CurrentMozSource);
            }
            else
            {
                activateMozContentController(controllerForOther, MozWatcher.CurrentMozSource);
            }
        }

        private bool isSourceForDeckTiles(IMozSource currentMozSource)
        {
            ArchetypeSourceData archSource;
            // A source without ArchetypeSourceData is never treated as a tile source.
            if (!currentMozSource.SourceData.TryGetOne<ArchetypeSourceData>(out archSource))
            {
                return false;
            }
            return archSource.Source == ArchetypeSourceData.Sources.Deck
                || archSource.Source == ArchetypeSourceData.Sources.Sideboard
                || archSource.Source == ArchetypeSourceData.Sources.Purchase;
        }

        private bool isZoomedSource(IMozSource currentMozSource)
        {
            return currentMozSource.SourceData.Has<phoenix.renderer.configData.ZoomedCardConfig>();
        }

        private bool isNonStack(IMozSource currentMozSource)
        {
            // Because any source lacking an ArchetypeStack counts here, the other controller only
            // receives stacked sources that are neither zoomed nor from the deck, sideboard or
            // purchase list.
            return !currentMozSource.SourceData.Has<phoenix.deckEditor.ArchetypeStack>();
        }

        private void activateMozContentController(PhoenixMozContentController controllerToActivate, IMozSource source)
        {
            foreach (var controller in allMozContentControllers)
            {
                if (controller != null)
                {
                    var shouldBeActive = controller == controllerToActivate;
                    // SetActive is called only on a change, so the per-frame call does not
                    // re-enable or re-disable objects every frame.
                    if (controller.gameObject.activeSelf != shouldBeActive)
                    {
                        controller.gameObject.SetActive(shouldBeActive);
                    }
                    // With a null controllerToActivate, every controller is deactivated and its
                    // source cleared.
                    controller.CurrentSource = shouldBeActive ? source : null;
                }
            }
        }
    }
}
