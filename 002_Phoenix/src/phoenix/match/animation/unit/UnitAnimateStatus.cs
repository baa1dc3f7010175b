/*
 * Maps a card's statuses and suppress effects, plus its keyword count, onto Animator parameters
 * named after the enum values. The static constructor hashes every Statuses and SuppressEffects
 * name once; dirtyUpdate only records the wanted values in pending fields, and Unity's Update
 * later applies them and clears what is pending. A parameter is written only if the animator
 * declares it, so a controller may define just the ones it uses.
 */
using System;
using System.Collections.Generic;
using solnerex.core;
using solnerex.core.util;
using solnerex.core.animation;
using phoenix.data;
using phoenix.data.Cards;
using phoenix.enums;
using UnityEngine;

namespace phoenix.match.animation.unit
{
    internal sealed class UnitAnimateStatus : VersionedSubscriber<CardStatusData>
    {
        private static readonly IList<Statuses> AllStatuses;
        private static readonly IList<SuppressEffects> AllSuppressEffects;
        private static readonly Dictionary<Statuses, int> StatusHashes;
        private static readonly Dictionary<SuppressEffects, int> SuppressHashes;
        private static readonly int KeywordCount;

        static UnitAnimateStatus()
        {
            StatusHashes = new Dictionary<Statuses, int>(StatusesComparer.Default);
            SuppressHashes = new Dictionary<SuppressEffects, int>(SuppressEffectComparer.Default);

            KeywordCount = Animator.StringToHash("KeywordCount");
            
            AllStatuses = EnumUtil.Values<Statuses>();
            for (int i = 0; i < AllStatuses.Count; i++)
            {
                Statuses status = AllStatuses[i];
                StatusHashes.Add(status, Animator.StringToHash(EnumUtil.GetName(status)));
            }

            AllSuppressEffects = EnumUtil.Values<SuppressEffects>();
            for (int i = 0; i < AllSuppressEffects.Count; i++)
            {
                SuppressEffects effect = AllSuppressEffects[i];
                SuppressHashes.Add(effect, Animator.StringToHash(EnumUtil.GetName(effect)));
            }
        }

        /// <summary>
        /// Pending values keyed by parameter hash, filled by dirtyUpdate and emptied by Update once
        /// applied; a status and a suppress effect with the same name would share one entry.
        /// </summary>
        private readonly Dictionary<int, bool> dirtyAnimBools = new Dictionary<int, bool>();
        /// <summary>
        /// -1 means no keyword count is pending; a list count is never negative, so Update uses the
        /// sign to decide whether to write.
        /// </summary>
        private int dirtyKeywordCountValue = -1;

        private Animator animator;
        private CardTextLookup cardTextData;

        protected override void start()
        {
            animator = GetComponent<Animator>();
        }

        protected override void modelChanged()
        {
            base.modelChanged();
            // Fetched again on every model change because dirtyUpdate and version both read it;
            // otherwise it would be missing or belong to the previous model.
            model.GetOne(out cardTextData);
        }

        protected override void dirtyUpdate()
        {
            for (int i = 0; i < AllStatuses.Count; i++)
            {
                Statuses status = AllStatuses[i];
                dirtyAnimBools[StatusHashes[status]] = model.CardStatuses.ArrayContains(status, StatusesComparer.Default);
            }

            for (int i = 0; i < AllSuppressEffects.Count; i++)
            {
                var effect = AllSuppressEffects[i];
                dirtyAnimBools[SuppressHashes[effect]] = model.SuppressEffects.ArrayContains(effect, SuppressEffectComparer.Default);
            }

            dirtyKeywordCountValue = cardTextData.Keywords.Count;
        }

        private void Update()
        {
            if (dirtyAnimBools.Count > 0)
            {
                foreach (var kvp in dirtyAnimBools)
                {
                    // Skipped when the animator has no parameter with this hash, so the value is
                    // dropped rather than written.
                    if (animator.HasProperty(kvp.Key))
                    {
                        animator.SetBool(kvp.Key, kvp.Value);
                    }
                }
                dirtyAnimBools.Clear();
            }

            if (dirtyKeywordCountValue >= 0)
            {
                if (animator.HasProperty(KeywordCount))
                {
                    animator.SetInteger(KeywordCount, dirtyKeywordCountValue);
                }
                dirtyKeywordCountValue = -1;
            }
        }
        
        /// <summary>
        /// Adding the card text version makes a keyword-only change alter the combined value; for
        /// example base 5 and text 3 give 8, and text 4 then gives 9.
        /// </summary>
        protected override ulong version
        {
            get
            {
                return base.version + cardTextData.Version;
            }
        }
    }
}
