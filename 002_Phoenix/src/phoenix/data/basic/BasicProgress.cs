/*
 * Provides two progress sources: a plain current/max pair, and a tiered one that measures progress
 * within the band between the tier reached and the next tier. Thresholds are scanned in list
 * order. The setters mark the component dirty so that its version changes.
 */
using System.Collections.Generic;

namespace phoenix.data.basic
{
    public class BasicTieredProgress : ProgressLookup
    {
        private float currentValue;
        private readonly IList<float> tierThresholds; // Should be ordered low to high
        private readonly bool incrementOnPrevious; // if true it will use the tier it is higher or equal to, if false it has to be past it
        private float previousValue;

        public BasicTieredProgress(float current, IList<float> thresholds, bool incrementOnPrevious,float previous)
        {
            currentValue = current;
            tierThresholds = thresholds;
            this.incrementOnPrevious = incrementOnPrevious;
            previousValue = previous;
        }

        /// <summary>
        /// Measured from the tier reached by the current value, not by the previous value. A
        /// previous value below that tier therefore gives a negative result.
        /// </summary>
        public float Previous { get { return this.previousValue - this.PreviousTier; } }

        protected override float current()
        {
            return this.currentValue - this.PreviousTier;
        }

        /// <summary>
        /// When the current value is at or beyond the last threshold, both tiers can be that
        /// threshold, which makes Max zero.
        /// </summary>
        protected override float max()
        {
            return this.NextTier - this.PreviousTier;
        }

        public void Set(float current)
        {
            this.currentValue = current;
            this.markDirty();
        }

        /// <summary>
        /// Returns the first threshold above the current value. When no threshold is above it, the
        /// loop ends on the last threshold, and an empty list gives 0. Example: thresholds 10, 20,
        /// 30 with current 35 give 30.
        /// </summary>
        public float NextTier
        {
            get
            {
                float nextTier = 0f;

                foreach (float tier in this.tierThresholds)
                {
                    nextTier = tier;
                    if (tier > this.currentValue)
                    {
                        break;
                    }
                }

                return nextTier;
            }
        }

        /// <summary>
        /// Example with thresholds 10, 20, 30 and current 20: with incrementOnPrevious true this
        /// returns 20, giving progress 0 of 10. With it false this returns 10 and NextTier is 30,
        /// giving 10 of 20.
        /// </summary>
        public float PreviousTier
        {
            get
            {
                float previousTier = 0f;

                foreach (float tier in this.tierThresholds)
                {
                    if (this.incrementOnPrevious)
                    {
                        if (tier <= this.currentValue)
                        {
                            previousTier = tier;
                        }
                    }
                    else
                    {
                        if (tier < this.currentValue)
                        {
                            previousTier = tier;
                        }
                    }
                }

                return previousTier;
            }
        }
    }

    /// <summary>
    /// Stores current and max directly. The two-argument Set replaces both and marks the component
    /// dirty once.
    /// </summary>
    public class BasicProgress : ProgressLookup
    {
        private float currentValue;
        private float maxValue;

        public BasicProgress(float current, float max)
        {
            currentValue = current;
            maxValue = max;
        }

        protected override float current()
        {
            return currentValue;
        }

        protected override float max()
        {
            return maxValue;
        }

        public void Set(float current)
        {
            currentValue = current;
            markDirty();
        }

        public void Set(float current, float max)
        {
            currentValue = current;
            maxValue = max;
            markDirty();
        }
    }
}
