using solnerex.core.data.composition;

namespace phoenix.data.Cards
{
    /// A component that names the image of its composition.
    public abstract class ImageLookup : VersionedDataComponent
    {
        protected abstract string imageName();

        /// <summary>
        /// Computed on every read; nothing is cached here.
        /// </summary>
        public string ImageName
        {
            get { return imageName(); }
        }
    }
}
