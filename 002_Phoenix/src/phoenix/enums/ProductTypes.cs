namespace phoenix.enums
{
    /// <summary>Kinds of store product.</summary>
    public enum ProductTypes
    {
        Packs,
        Collectibles,
        CustomProduct,
        Trophy
    }
}
