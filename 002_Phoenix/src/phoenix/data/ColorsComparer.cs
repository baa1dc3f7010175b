using phoenix.enums;

namespace phoenix.data
{
    /// Orders and compares Colors values by their number.
    public sealed class ColorsComparer : EnumComparer<Colors>
    {
        /// <summary>
        /// Shared instance, passed to the Colors-keyed dictionaries in DeckTypeIconRenderer.
        /// </summary>
        public static readonly ColorsComparer Default = new ColorsComparer();
    }
}
