/*
 * Exposes one nullable boolean attribute as a plain hidden flag, reading the attribute's current
 * value on every access.
 */
using solnerex.core.achievements;
using solnerex.core.attributes;
using solnerex.core.data;
using solnerex.core.data.composition;
using phoenix.attributes;

public class HiddenData : DataComponent
{
    private readonly ReadOnlyAttribute<bool?> attribute;
    public HiddenData(ReadOnlyAttributes attributes) {
        attribute = attributes.GetAttribute<bool?>(PhoenixAttributes.Hidden);

    }

    /// <summary>
    /// A null attribute value counts as not hidden.
    /// </summary>
    public bool IsHidden { get { return (attribute.Value ?? false) == true; } }
}
