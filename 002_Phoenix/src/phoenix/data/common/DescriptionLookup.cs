/*
 * Base for description components. Subclasses supply the text, and ToString prefixes it with the
 * concrete type name, such as "DescriptionFromAttribute: text".
 */
using solnerex.core.data.composition;

namespace phoenix.data.common
{
    public abstract class DescriptionLookup : VersionedDataComponent
    {
        protected abstract string description();

        public string Description
        {
            get
            {
                return description();
            }
        }

        public override string ToString()
        {
            return string.Format("{0}: {1}", GetType().Name, Description);
        }
    }
}
