/*
 * Lazily caches an entity's components for rendering. Every property getter first calls
 * updateComponents. When the entity's version has changed since the last check, updateComponents
 * retries the lookup of any component still missing. A component, once found, is kept and never
 * looked up again. The same holds for the entity-type flags, which are computed once. The match
 * configuration is stored separately through updateWith.
 */
using solnerex.core.match;
using solnerex.core.data.composition;
using solnerex.core.match.entityData.cost;
using phoenix.data;
using phoenix.data.Cards;
using phoenix.data.common;
using phoenix.data.positioning;
using phoenix.data.setting;
using phoenix.match.control;
using phoenix.renderer.configData;
using phoenix.renderer.types;
using UnityEngine;
using phoenix.player;
using phoenix.match;
using solnerex.core.data.setting;
using phoenix.enums;
using phoenix.game.plugins.match.persistedEffects.cardStatuses;
using UnityEngine.Profiling;

namespace phoenix.match.persistedEffects
{
    public class CachedRenderData
    {
        /// <summary>
        /// Starts at 0, so the first getter refreshes unless the entity's version is still 0. In
        /// that case the lookups wait for the next version change.
        /// </summary>
        ulong lastVersion;
        public readonly EntityComponent Entity;
        HangerData hanger;
        CardStatusData statusData;
        CardTypeData typeData;
        CardColorsData colorsData;
        EntityInPlayData inPlayData;
        CachedEntityTypeData entityTypeData;

        public CachedRenderData(EntityComponent entity)
        {
            Entity = entity;
            // Hanger and status data are looked up at construction; the other components wait for
            // the first getter.
            hanger = Entity.TryGetOne<HangerData>();
            statusData = Entity.TryGetOne<CardStatusData>();
        }

        public void updateWith(PhoenixMatchConfiguration config)
        {
            Visibility = config;
        }

        /// <summary>
        /// Set only through updateWith.
        /// </summary>
        public PhoenixConfiguration Visibility { get; private set; }

        void updateComponents()
        {
            // When the referenced entity has been updated, refresh the cached components
            if (lastVersion != Entity.Version)
            {
                lastVersion = Entity.Version;
                if (hanger == null)
                {
                    hanger = Entity.TryGetOne<HangerData>();
                }
                if (statusData == null)
                {
                    statusData = Entity.TryGetOne<CardStatusData>();
                }
                if (typeData == null)
                {
                    typeData = Entity.TryGetOne<CardTypeData>();
                }
                if (colorsData == null)
                {
                    colorsData = Entity.TryGetOne<CardColorsData>();
                }
                if (inPlayData == null)
                {
                    inPlayData = Entity.TryGetOne<EntityInPlayData>();
                }
                // Created once; its flags are a snapshot and are not recomputed on later version
                // changes.
                if (entityTypeData == null)
                {
                    entityTypeData = new CachedEntityTypeData(Entity);
                }
            }
        }

        internal HangerData Hanger
        {
            get
            {
                updateComponents();
                return hanger;
            }
        }

        public CardStatusData StatusData
        {
            get
            {
                updateComponents();
                return statusData;
            }
        }

        public CardTypeData TypeData
        {
            get
            {
                updateComponents();
                return typeData;
            }
        }

        public CardColorsData ColorsData
        {
            get
            {
                updateComponents();
                return colorsData;
            }
        }

        public EntityInPlayData InPlayData
        {
            get
            {
                updateComponents();
                return inPlayData;
            }
        }

        public CachedEntityTypeData EntityTypeData
        {
            get
            {
                updateComponents();
                return entityTypeData;
            }
        }

        /// <summary>
        /// Snapshot of the EntityUtil classification flags for one entity, taken when the instance
        /// is constructed.
        /// </summary>
        public class CachedEntityTypeData
        {
            public readonly bool IsCard;
            public readonly bool IsDeck;
            public readonly bool IsDiscard;
            public readonly bool IsField;
            public readonly bool IsHand;
            public readonly bool IsManaPile;
            public readonly bool IsPlayer;
            public readonly bool IsPlaymat;

            public CachedEntityTypeData(EntityComponent entity)
            {
                IsCard = EntityUtil.IsCard(entity);
                IsDeck = EntityUtil.IsDeck(entity);
                IsDiscard = EntityUtil.IsDiscard(entity);
                IsField = EntityUtil.IsField(entity);
                IsHand = EntityUtil.IsHand(entity);
                IsManaPile = EntityUtil.IsManaPile(entity);
                IsPlayer = EntityUtil.IsPlayer(entity);
                IsPlaymat = EntityUtil.IsPlaymat(entity);
            }
        }
    }
}
