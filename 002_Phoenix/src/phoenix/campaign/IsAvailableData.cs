/*
 * Versioned availability flag. Every assignment to IsAvailable increases the version, even when
 * the value stays the same, so the version counts writes rather than value changes. The
 * constructor sets the flag without increasing it, which leaves the version at 1.
 */
using solnerex.core.data.composition;

namespace phoenix.campaign
{
    public class IsAvailableData : DataComponent, IVersionedModel
    {
        private bool isAvailable = false;
        private ulong isAvailableVersion = 1;

        public IsAvailableData(bool initialState = false)
        {
            isAvailable = initialState;
        }

        public bool IsAvailable
        {
            get
            {
                return isAvailable;
            }
            set
            {
                isAvailable = value;
                isAvailableVersion++;
            }
        }

        public ulong Version {
            get {
                return isAvailableVersion;
            }
        }

        public override string ToString()
        {
            return string.Format("{0} - IsAvailable: {1}", base.ToString(), isAvailable);
        }
    }
}
