/*
 * Read-only record of one rule failure: a numeric code, a localizable message key, a priority and
 * the values used to format the message, such as a card total and its limit.
 */
using solnerex.core.localization;

namespace phoenix.data.deck.validation
{
    public struct ValidationError
    {
        public readonly int ErrorCode;
        public readonly LocalizableText Error;
        public readonly int Priority;
        public readonly object[] FormatArgs;

        public ValidationError(int errorCode, string errorKey, int priority, params object[] formatArgs)
        {
            ErrorCode = errorCode;
            Error = new LocalizableText(errorKey);
            Priority = priority;
            FormatArgs = formatArgs;
        }
    }


}
