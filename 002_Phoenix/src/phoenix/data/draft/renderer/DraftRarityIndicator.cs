/*
 * Shows the hint particles only when the card has a rarity equal to the configured one; the
 * HasValue check keeps a missing rarity, which GetValueOrDefault turns into the enum's default,
 * from matching.
 */
using solnerex.core;
using solnerex.core.archetypes;
using solnerex.core.ids;
using phoenix.attributes;
using phoenix.data.Cards;
using phoenix.enums;
using UnityEngine;

namespace phoenix.data.draft.renderer
{
    public sealed class DraftRarityIndicator : VersionedSubscriber<CardTypeData>
    {
        [SerializeField] private Rarities rarity;
        [SerializeField] private ParticleSystem hint;

        protected override void dirtyUpdate()
        {
            hint.gameObject.SetActive(this.rarity == model.Rarity.GetValueOrDefault() && model.Rarity.HasValue);
        }
    }
}
