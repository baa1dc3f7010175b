/*
 * Returns the string given at construction; nothing in the class can change it afterwards.
 */
using phoenix.data.common;

namespace phoenix.data.basic
{
    /// A description held as a plain string.
    public class BasicDescription : DescriptionLookup
    {
        readonly string text;

        public BasicDescription(string description)
        {
            text = description;
        }

        protected override string description()
        {
            return text;
        }
    }
}
