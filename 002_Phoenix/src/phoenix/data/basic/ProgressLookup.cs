/*
 * Base for progress components. Subclasses supply current and max, and the properties, GetPercent
 * and ToString all recompute from those two methods on each call, with nothing cached.
 */
using solnerex.core.data;
using solnerex.core.data.composition;

namespace phoenix.data.basic
{
    public abstract class ProgressLookup : VersionedDataComponent, IHasProgress
    {
        protected abstract float current();
        protected abstract float max();

        public float Current
        {
            get
            {
                return current();
            }
        }

        public float Max
        {
            get
            {
                return max();
            }
        }

        public float Progress
        {
            get
            {
                // Float division, so a max of zero does not throw: 5 over 0 gives infinity and 0
                // over 0 gives NaN.
                return current() / max();
            }
        }

        public override string ToString()
        {
            return string.Format("{0} Progress - {1}/{2}", GetType(), current(), max());
        }

        public float GetPercent()
        {
            return this.Progress;
        }
    }
}
