/*
 * Holds one string in a static field for the whole process.
 */
namespace solnerex.core
{
    /// The system clipboard's text.
    public static class Clipboard
    {
        private static string text = string.Empty;

        public static string GetText()
        {
            return text;
        }

        public static void SetText(string value, bool append)
        {
            // With append set, the value is added to the end of the current text.
            text = append ? text + value : value;
        }
    }
}
