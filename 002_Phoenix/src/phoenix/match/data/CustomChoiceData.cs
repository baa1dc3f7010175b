using solnerex.core.data.composition;
namespace phoenix.match.data
{
    /// <summary>
    /// This info is stored in the match context and is used to relay information about selections made
    /// against custom to the server. All custom choices will share a common definition and differ only
    /// by the name and a number to indicate their selection.
    /// </summary>
    public class CustomChoiceData : DataComponent
    {
        /// <summary>
        /// Choices share one shape and are told apart only by this name.
        /// </summary>
        public string ChoiceName;
        public int SelectionNumber;

        public CustomChoiceData(string choiceName, int selectionNumber)
        {
            this.ChoiceName = choiceName;
            this.SelectionNumber = selectionNumber;
        }

        public override string ToString()
        {
            // Formats as base text, then ": name (number)", e.g. "...: choice (2)".
            return string.Format("{0}: {1} ({2})", base.ToString(), ChoiceName, SelectionNumber);
        }
    }
}
