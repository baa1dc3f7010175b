/// The colours of the match's main action button.
public enum ButtonColor
{
    /// <summary>
    /// First member, so Grey is the default value.
    /// </summary>
    Grey,
    Green,
    Blue,
    Yellow
}
