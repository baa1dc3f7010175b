using System;
using System.Collections.Generic;
using System.Linq;
using solnerex.core;
using phoenix.enums;
using phoenix.match;
using phoenix.match.data.player;
using UnityEngine;

namespace phoenix.totems.triggerComponents
{
    /// <summary>
    /// A view that sets a trigger to fire when a designated player has the highest amount of influence.
    /// </summary>
    public class TriggerAnimOnHighestInfluence : VersionedView<PlayerMana>
    {
        /// <summary>
        /// Inner struct for specifying a HighestInfluenceTrigger.
        /// </summary>
        [Serializable]
        public struct HighestInfluenceTrigger
        {
            /// <summary>
            /// Which influence type this trigger applies to.
            /// </summary>
            [Tooltip("Which influence type this trigger applies to.")]
            public Colors InfluenceType;

            /// <summary>
            /// The minimum influence threshold for this trigger
            /// </summary>
            [Tooltip("The minimum influence threshold for this trigger")]
            public int Threshold;

            /// <summary>
            /// The trigger to set on the animator when this influence becomes the highest.
            /// </summary>
            [Tooltip("The trigger to set on the animator when this influence becomes the highest.")]
            public string Trigger;
        }

        /// <summary>
        /// The animator on which to set the designated trigger.
        /// </summary>
        [SerializeField, Tooltip("The animator on which to set the designated trigger.")]
        private Animator animator;

        /// <summary>
        /// The list of triggers for different influence types.
        /// </summary>
        [SerializeField, Tooltip("The list of triggers for different influence types.")]
        private HighestInfluenceTrigger[] triggers = new HighestInfluenceTrigger[0];

        /// <summary>
        /// The player whose influence should be monitored.
        /// </summary>
        [SerializeField, Tooltip("The player whose influence should be monitored.")]
        private Player player;

        /// <summary>
        /// The influence type which was last the highest.
        /// </summary>
        private Colors lastHighestInfluenceType;

        /// <summary>
        /// The number of the currently highest influence type.
        /// </summary>
        private int lastHighestInfluenceCount;

        /// <summary>
        /// Sets up the Model and the initial influence state.
        /// </summary>
        protected override void Start()
        {
            base.Start();

            // Outside an animated match there is no data, so the component disables itself and
            // leaves Model unset.
            AnimationMatchData matchData = Finder.TryFind<AnimationMatchData>();
            if (matchData == null)
            {
                enabled = false;
                return;
            }

            // Any value other than Player1 selects Player2.
            var playerMatchData = player == Player.Player1 ? matchData.Entities.Player1.Player : matchData.Entities.Player2.Player;

            this.Model = playerMatchData.GetOne<PlayerMana>();
            // A count of -1 makes the first update with any unlocked rune count as an increase.
            // For example, one rune gives 1 > -1.
            this.lastHighestInfluenceType = Colors.Colorless;
            this.lastHighestInfluenceCount = -1;
        }

        /// <summary>
        /// Set our animator triggers if necessary when we get an update.
        /// </summary>
        protected override void dirtyUpdate()
        {
            // With no unlocked runes the result is Colorless with a count of 0.
            Colors newHighestInfluenceType = Colors.Colorless;
            int newHighestInfluenceCount = 0;

            Dictionary<Colors, int> newInfluenceCounts = new Dictionary<Colors, int>();

            // Counts unlocked runes per color. For example, [Red, Red, Blue] gives Red=2 and
            // Blue=1.
            foreach (Colors c in this.Model.UnlockedRunes)
            {
                int currCount;
                // TryGetValue leaves currCount at 0 for a color not yet seen.
                if (!newInfluenceCounts.TryGetValue(c, out currCount))
                {
                    newInfluenceCounts.Add(c, 0);
                }

                currCount++;
                newInfluenceCounts[c] = currCount;
            }

            if (newInfluenceCounts.Count > 0)
            {
                // OrderByDescending is stable, so on a tie the color that appears first in
                // UnlockedRunes is taken.
                KeyValuePair<Colors, int> highestInfluenceCount =
                    newInfluenceCounts.OrderByDescending(kv => kv.Value).FirstOrDefault();

                // A new leader is adopted only when its count beats the stored best. If last is
                // Red=2 and the counts are now Red=2 and Blue=2, Red is kept. If the counts drop,
                // the old leader and its count stay.
                if (highestInfluenceCount.Value > this.lastHighestInfluenceCount)
                {
                    newHighestInfluenceType = highestInfluenceCount.Key;
                    newHighestInfluenceCount = highestInfluenceCount.Value;
                }
                else
                {
                    // Prevent flipping the trigger unless the influence count has actually gone up.
                    newHighestInfluenceType = this.lastHighestInfluenceType;
                    newHighestInfluenceCount = this.lastHighestInfluenceCount;
                }
            }

            // Triggers are touched only when the leading color or its count changes.
            if (newHighestInfluenceType != this.lastHighestInfluenceType
                || newHighestInfluenceCount != this.lastHighestInfluenceCount)
            {
                foreach (HighestInfluenceTrigger trigger in this.triggers)
                {
                    int toughness;
                    // toughness stays 0 for colors with no unlocked runes.
                    newInfluenceCounts.TryGetValue(trigger.InfluenceType, out toughness);

                    // Only the leading color's trigger is set, and only once its count reaches
                    // Threshold; every other trigger is reset. For example, with Threshold 3 and
                    // Red leading at 2, Red is reset, and it is set when Red reaches 3.
                    if (trigger.InfluenceType == newHighestInfluenceType && toughness >= trigger.Threshold)
                    {
                        this.animator.SetTrigger(trigger.Trigger);
                    }
                    else
                    {
                        this.animator.ResetTrigger(trigger.Trigger);
                    }
                }
            }

            // Stored on every update, including when nothing changed.
            this.lastHighestInfluenceType = newHighestInfluenceType;
            this.lastHighestInfluenceCount = newHighestInfluenceCount;
        }
    }
}
