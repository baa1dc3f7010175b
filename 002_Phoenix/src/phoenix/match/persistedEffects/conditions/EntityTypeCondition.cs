/*
 * Decides whether an entity belongs to any of the entity kinds ticked in an inspector flag mask,
 * so one condition can target several kinds at once. Each flag bit is paired with its matching
 * EntityUtil check, and the pairs are joined with OR, so a single matching pair is enough.
 */
using System;
using solnerex.core.match;
using phoenix.data;
using phoenix.renderer.configData;
using UnityEngine;

namespace phoenix.match.persistedEffects.conditions
{
    public sealed class EntityTypeCondition : EffectCondition
    {
        [Flags]
        public enum EntityType
        {
            Card = 1 << 0,
            Deck = 1 << 1,
            Discard = 1 << 2,
            Field = 1 << 3,
            Hand = 1 << 4,
            ManaPile = 1 << 5,
            Player = 1 << 6,
            Playmat = 1 << 7,
        }

        [SerializeField, solnerex.core.util.EnumFlags, Tooltip("The types for which this conditiopn should apply."),]
        private EntityType validTypes = EntityType.Card;

        public override bool Applies(EntityComponent entity, PhoenixMatchConfiguration config)
        {
            // Kinds that are not ticked are skipped even if the entity is one of them. With the
            // mask Card|Hand, a hand entity passes through the Hand pair. A mask of zero makes
            // every pair false, so nothing applies.
            return (validTypes & EntityType.Card) != 0 && EntityUtil.IsCard(entity) ||
                   (validTypes & EntityType.Deck) != 0 && EntityUtil.IsDeck(entity) ||
                   (validTypes & EntityType.Discard) != 0 && EntityUtil.IsDiscard(entity) ||
                   (validTypes & EntityType.Field) != 0 && EntityUtil.IsField(entity) ||
                   (validTypes & EntityType.Hand) != 0 && EntityUtil.IsHand(entity) ||
                   (validTypes & EntityType.ManaPile) != 0 && EntityUtil.IsManaPile(entity) ||
                   (validTypes & EntityType.Player) != 0 && EntityUtil.IsPlayer(entity) ||
                   (validTypes & EntityType.Playmat) != 0 && EntityUtil.IsPlaymat(entity);
        }
    }
}
