/*
 * Writes a card's Health stat into the attached text area whenever its VersionedSubscriber base
 * calls dirtyUpdate for the CardStatsData model.
 */
using solnerex.core.match;
using phoenix.data.Cards;
using phoenix.enums;
using UnityEngine;

[RequireComponent(typeof(FreeTypePluginTextArea))]
public sealed class PlayerHealthRenderer : VersionedSubscriber<CardStatsData>
{
    private FreeTypePluginTextArea Health;

    private void Awake()
    {
        Health = GetComponent<FreeTypePluginTextArea>();
    }

    protected override void dirtyUpdate()
    {
        string healthText;
        int? health = model.Health;
        // A null Health clears the text instead of showing a number.
        healthText = health.HasValue ? health.ToString() : string.Empty;
        Health.Text = health.HasValue ? healthText : string.Empty;
    }
}
