/*
 * Reads the image name from a string attribute on each request. Version adds that attribute's
 * version to the base version, so a change to either one is seen.
 */
using solnerex.core.attributes;
using solnerex.core.data.composition;

namespace phoenix.data.Cards
{
    /// The image named by an attribute.
    public sealed class ImageData : ImageLookup
    {
        readonly IAttribute<string> attribute;

        public ImageData(IAttribute<string> attribute)
        {
            this.attribute = attribute;
        }

        public override ulong Version { get { return base.Version + attribute.Version; } }

        protected override string imageName()
        {
            return attribute.Value;
        }
    }
}
