using System;

namespace solnerex.core.util
{
    /// Checks on text before it is converted.
    public static class ConvertUtil
    {
        /// Whether the text is a GUID (as archetype ids are).
        public static bool IsGuid(string text)
        {
            Guid guid;
            return Guid.TryParse(text, out guid);
        }
    }
}
