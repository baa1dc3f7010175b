using phoenix.enums;

namespace phoenix.data
{
    /// The colour sets of the game: the five primary colours of the colour wheel, in its order.
    public static class ColorConstants
    {
        /// <summary>
        /// Readonly fixes the array reference only; its five entries can still be written.
        /// </summary>
        public static readonly Colors[] PrimaryColors = { Colors.Fire, Colors.Time, Colors.Justice, Colors.Primal, Colors.Shadow };
    }
}
