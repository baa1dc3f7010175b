/*
 * Versioned completion flag. Every assignment to IsComplete increases the version, even when the
 * value stays the same, so the version counts writes rather than value changes. The constructor
 * sets the flag without increasing it, which leaves the version at 1.
 */
using solnerex.core.data.composition;

namespace phoenix.campaign
{
    public class IsCompleteData : DataComponent, IVersionedModel
    {
        private bool isComplete = false;
        private ulong isCompleteVersion = 1;

        public IsCompleteData(bool initialState = false)
        {
            isComplete = initialState;
        }

        public bool IsComplete
        {
            get
            {
                return isComplete;
            }
            set
            {
                isComplete = value;
                isCompleteVersion++;
            }
        }

        public ulong Version
        {
            get
            {
                return isCompleteVersion;
            }
        }
     
        public override string ToString()
        {
            return string.Format("{0} - IsComplete: {1}", base.ToString(), isComplete);
        }
    }
}
