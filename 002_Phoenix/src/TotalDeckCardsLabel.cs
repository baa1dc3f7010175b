/*
 * Writes the deck or sideboard card count against its limit into a Text label whenever the
 * subscribed deck model's version changes.
 */
using UnityEngine;
using solnerex.core.data.composition;
using solnerex.core;
using solnerex.core.localization;
using UnityEngine.UI;
using deckbuilder;
using deckeditor.data;

public sealed class TotalDeckCardsLabel : VersionedSubscriber<DeckAndSideboardCards> {
    public float newValue;
    public float outOf;
    public bool draftMode;
    public DeckConstants constants;
    public string labelText;

    protected override void dirtyUpdate() {
        Text deckCountLabel = GetComponent<Text>();
        newValue = 0;
        outOf = 0;
        draftMode = model.GetOne<phoenix.data.GameModeData>().Mode == phoenix.enums.GameModes.Draft;
        if (draftMode == false) {
            // Outside a draft game mode, draft rules still apply when the deck edit scene is
            // editing a draft sidedeck; FindOrThrow throws if that scene cannot be found.
            draftMode = Finder.FindOrThrow<DeckEditScene>().DraftSidedeck;
        }
        constants = draftMode ? DeckConstants.Draft : DeckConstants.Default;

        // Only a sideboard outside draft is measured against the maximum sideboard count; every
        // other case, a draft sideboard included, uses the minimum deck count.
        if (model.ArchetypeSource == ArchetypeSourceData.Sources.Sideboard && !draftMode) {
            outOf = constants.MaxSideboardCount;
            newValue = model.SingleSourceItemCount(model.ArchetypeSource);
        }
        else {
            outOf = constants.MinDeckCount;
            newValue = model.SingleSourceItemCount(model.ArchetypeSource);
        }
        
        labelText = new LocalizedString("deckbuilder.ui.totalCards", newValue, outOf).DisplayText;
        deckCountLabel.text = labelText;
    }
}
