/*
 * Supplies a description taken from a localizable text attribute, converting the attribute's value
 * to a string on each read.
 */
using solnerex.core.attributes;
using solnerex.core.data.composition;
using solnerex.core.localization;

namespace phoenix.data.common
{
    public sealed class DescriptionFromAttribute : DescriptionLookup
    {
        private readonly IAttribute<LocalizableText> attr;

        public DescriptionFromAttribute(IAttribute<LocalizableText> attr)
        {
            this.attr = attr;
        }

        public override ulong Version
        {
            get
            {
                // Adding the attribute's version means any change in it also changes this
                // component's version.
                return base.Version + attr.Version;
            }
        }

        protected override string description()
        {
            return (string)attr.Value;
        }

        public override DataComponent Clone()
        {
            // The clone refers to the same attribute object, not a copy of its value.
            return new DescriptionFromAttribute(attr);
        }
    }
}
