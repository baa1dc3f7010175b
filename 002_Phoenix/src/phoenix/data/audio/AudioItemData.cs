using solnerex.core.attributes;
using solnerex.core.data.composition;
using phoenix.attributes;

namespace phoenix.data.audio
{
    /// The audio item (a voice line) a campaign node plays when selected.
    public class AudioItemData : DataComponent
    {
        private readonly IAttribute<string> audioItem;

        public AudioItemData(ReadOnlyAttributes attributes)
        {
            audioItem = attributes.GetAttribute<string>(PhoenixAttributes.AudioItem);
        }

        public string AudioItemID { get { return audioItem.Value; } }
    }
}
