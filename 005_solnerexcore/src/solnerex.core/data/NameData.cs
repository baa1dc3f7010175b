/*
 * Turns a localizable text attribute into a name lookup.
 */
using solnerex.core.attributes;
using solnerex.core.data.composition;
using solnerex.core.localization;

namespace solnerex.core.data
{
    /// A name from a localizable text attribute, shown in the current language.
    public class NameData : NameLookup
    {
        readonly IAttribute<LocalizableText> attribute;

        public NameData(IAttribute<LocalizableText> attribute)
        {
            this.attribute = attribute;
        }

        public LocalizableText Value { get { return attribute.Value; } }

        /// <summary>
        /// Adding the attribute's version makes this version move when the text changes, not only
        /// when this object is marked dirty.
        /// </summary>
        public override ulong Version { get { return base.Version + attribute.Version; } }

        protected override string name()
        {
            // A missing value reads as an empty name.
            return attribute.Value == null ? string.Empty : attribute.Value.DisplayText;
        }
    }
}
