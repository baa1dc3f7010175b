/*
 * On each collection change, writes "cards in the sideboard out of the maximum" into this object's
 * Text, using the localized total-cards string. The public fields hold the values from the latest
 * update.
 */
using deckbuilder;
using solnerex.core.localization;
using phoenix.data;
using phoenix.DeckEditor.composition.components;
using phoenix.enums;
using phoenix.preferences;
using UnityEngine;
using UnityEngine.UI;

public sealed class SidedeckCountLabel : VersionedSubscriber<CollectionCards>
{
    public bool wizardActive;
    public bool drafting;
    public DeckConstants constants;
    public int outOf;

    public string labelText;

    public float newValue;

    protected override void dirtyUpdate()
    {
        Text text = GetComponent<Text>();

        newValue = model.TotalCardCount();
        wizardActive = (bool)Prefs.Instance.DisableAdvancedDeckBuilder;
        drafting = Model.GetOne<GameModeData>().Mode == GameModes.Draft;

        // Draft games use the draft limits; all other modes use the default limits.
        constants = drafting ? DeckConstants.Draft : DeckConstants.Default;
        outOf = constants.MaxSideboardCount;

        // The localized template receives the current count and the maximum, in that order.
        labelText = new LocalizedString("deckbuilder.ui.totalCards", newValue, outOf).DisplayText;
        text.text = labelText;

    }
}
