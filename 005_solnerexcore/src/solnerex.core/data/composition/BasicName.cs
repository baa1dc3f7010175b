/*
 * Holds a name as a plain string that can be changed later.
 */
namespace solnerex.core.data.composition
{
    /// A name held as a plain string.
    public class BasicName : NameLookup
    {
        string text;

        public BasicName(string name)
        {
            text = name;
        }

        public void SetName(string name)
        {
            // Setting the same text again, null included, skips markDirty.
            if (text == name) return;
            text = name;
            markDirty();
        }

        protected override string name()
        {
            return text;
        }
    }
}
