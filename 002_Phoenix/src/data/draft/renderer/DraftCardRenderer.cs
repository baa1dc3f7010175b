using solnerex.core.rendererManagement;
using solnerex.core.tweening;
using phoenix.DeckEditor;
using phoenix.DeckEditor.behaviours;
using UnityEngine;
using phoenix.cards;
using phoenix.cards.presentation;
using phoenix.data.DeckEditor.render;
using phoenix.data.deckeditor.decklist.DataComponents;
using phoenix.data.deckeditor.filter;
using phoenix.DeckEditor.render;
using phoenix.DeckEditor.render.decorations;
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
