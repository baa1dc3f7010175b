/*
 * Drives a toggle's animated state from deck selection data: whenever the subscribed
 * DeckSelectData version changes, its Selected flag is pushed to the ToggleAnimator on the same
 * object.
 */
using phoenix.deckEditor;
using solnerex.core.ui.ugui;
using UnityEngine;
using solnerex.core.ui;
using phoenix.data.deckEditor;
using phoenix.subscription;

namespace phoenix.DeckEditor.deckEditor
{
    public class DeckToggleFromSelection : VersionedSubscriber<DeckSelectData>
    {
        public DeckToggleFromSelection()
        {
        }

        protected override void dirtyUpdate()
        {
            GetComponent<ToggleAnimator>().UpdateToggle(model.Selected);
        }
    }
}
