using UnityEngine;
using UnityEngine.UI;

namespace phoenix.UI
{
    class TruncatedText : Text
    {
        [SerializeField]
        private string truncateSymbol = "...";

        /// <summary>
        /// Range only bounds the Inspector slider, from 0 to 255.
        /// </summary>
        [SerializeField, Range(0, byte.MaxValue)]
        private uint maxLength = 45;

        /// <summary>
        /// Overrides base member. Truncates text before setting; how far the text is
        /// truncated is determined by maximumLength.
        /// </summary>
        public override string text
        {
            get
            {
                return base.text;
            }

            set
            {
                string truncatedString = truncate(value);
                base.text = truncatedString;
            }
        }

        /// <summary>
        /// Performs truncation of the text.
        /// </summary>
        /// <param name="fullText"></param>
        /// <returns></returns>
        private string truncate(string fullText)
        {
            // Text exactly maxLength long is also cut. Example: with maxLength 45 and "...", 42
            // characters are kept plus the symbol, giving 45.
            if (fullText.Length >= maxLength)
            {
                // maxLength must be at least the symbol length, or the negative length makes
                // Substring throw. fullText must not be null.
                string subString = fullText.Substring(0, (int)maxLength - truncateSymbol.Length);

                return string.Format("{0}{1}", subString, truncateSymbol);
            }

            return fullText;
        }

        /// <summary>
        /// Appends the findt formatted text with the passed in text to be
        /// truncated. The truncated text's length will depend on the
        /// length of the second argument (formattedText); the length of
        /// the second argument gets subtracted from maxLength
        /// to get the maximum length for the appended text (textToTruncate).
        /// </summary>
        /// <param name="textToTruncate">The text to be truncated.</param>
        /// <param name="formattedText">The text to be appended. This argument shouldn't have any formatting arguements90</param>
        public void TruncateAndSetWithFormattedText(string textToTruncate, string formattedText)
        {
            // Only textToTruncate is cut to maxLength. The space and formattedText are added
            // afterwards, so the result can be longer.
            textToTruncate = truncate(textToTruncate);
            // Writes base.text directly so the override does not truncate the combined string
            // again.
            base.text = string.Format("{0} {1}", textToTruncate, formattedText);
        }
    }
}
