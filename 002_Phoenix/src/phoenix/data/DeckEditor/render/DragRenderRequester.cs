/*
 * Renders the card being dragged in the deck editor and plays create and drop effects around it.
 * While DragComposition is set, updateCards shows that card at Position in the chosen display mode
 * with its collider off, and in Simple mode a tile overlay follows Position too. The overlay's
 * active state marks a drag in progress: turning it on spawns the create effect once, and clearing
 * DragComposition while it is on hides it and spawns the drop effect at the last Position.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using solnerex.core.archetypes;
using solnerex.core.collection;
using solnerex.core.collection.messages.incoming;
using solnerex.core.data.composition;
using solnerex.core.ids;
using solnerex.core.rendererManagement;
using solnerex.core.rendererManagement.configData;
using solnerex.core.session;
using phoenix.attributes;
using phoenix.UI;
using UnityEngine;
using phoenix.renderer.configData;
using phoenix.data;
using phoenix;

namespace phoenix.data.DeckEditor.render
{
    sealed class DragRenderRequester : RenderRequester
    {

        public DataComposition DragComposition;
        public DisplayMode DisplayMode;
        public GlobalTransform Position;

        [SerializeField]
        private GameObject TileOverlayPrefab;
        private GameObject tileOverlay;

        [SerializeField]
        private GameObject DragCreatePrefab;
        [SerializeField]
        private GameObject DragDropPrefab;

        public override int Layer { get { return 256; } }

        protected override void awake()
        {
            // Created once and hidden; later drags reuse it instead of instantiating a new
            // overlay.
            tileOverlay = Instantiate(TileOverlayPrefab);
            tileOverlay.SetActive(false);
        }

        protected override void updateCards(IDictionary<DataComposition, VisibilityConfiguration> cards)
        {
            if(DragComposition != null)
            {
                var config = getConfig(cards, DragComposition) as PhoenixConfiguration;
                config.Transform = Position;
                config.Show = true;
                config.Mode = DisplayMode;
                config.ColliderDisabled = true;
                config.Parent = transform;
                config.MOZConfig.Type = MOZType.None;

                if(DisplayMode == DisplayMode.Simple)
                {
                    // Only the first update of a Simple-mode drag passes this check, so the create
                    // effect is spawned once per drag and placed at the overlay's origin.
                    if(!tileOverlay.activeSelf)
                    {
                        tileOverlay.SetActive(true);
                        var go = Instantiate(DragCreatePrefab);
                        go.transform.SetParent(tileOverlay.transform);
                        go.transform.localPosition = Vector3.zero;
                    }

                    Position.ApplyToTransform(tileOverlay.transform);
                }
            }
            else
            {
                // A drag that never entered Simple mode left the overlay off, so ending it spawns
                // no drop effect.
                if(tileOverlay.activeSelf)
                {
                    tileOverlay.SetActive(false);
                    var go = Instantiate(DragDropPrefab);
                    Position.ApplyToTransform(go.transform);
                }
            }
        }
    }
}
