using solnerex.core.data.composition;

namespace phoenix.campaign
{
    /// Whether a campaign node is hidden from the player.
    public class IsHiddenData : DataComponent
    {
        /// <summary>
        /// A node is shown unless told otherwise. The value is set only at construction.
        /// </summary>
        public IsHiddenData(bool isHidden = false)
        {
            IsHidden = isHidden;
        }

        public bool IsHidden { get; private set; }
    }
}
