/*
 * Passes the archetype of its DraftCardData model to the ArchetypeRequester on the same object
 * each time the model changes; Awake caches that required component.
 */
using solnerex.core.rendererManagement;
using phoenix.DeckEditor;
using UnityEngine;
using phoenix.cards;
using phoenix.data.DeckEditor.render;
using phoenix.DeckEditor.render;
using phoenix.renderer;
using phoenix.renderer.configData;
using phoenix.UI.tooltips;
using phoenix.enums;

namespace phoenix.data.draft.renderer
{
    [RequireComponent(typeof (ArchetypeRequester))]
    public sealed class DraftCardRenderer : Subscriber<DraftCardData>
    {
        private ArchetypeRequester requester;

        private void Awake()
        {
            this.requester = GetComponent<ArchetypeRequester>();
        }

        protected override void modelChanged()
        {
            requester.Archetype = model.Archetype;
        }
    }
}
