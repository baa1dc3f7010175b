/*
 * Enumerates card supertypes; Unique is the only value.
 */
namespace phoenix.enums
{
    /// <summary>Card supertypes.</summary>
    public enum Supertypes
    {
        Unique
    }
}
