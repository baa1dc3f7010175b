namespace solnerex.core.prefabs
{
    /// A prefab's root component, holding the tags the prefab is for.
    public interface IPrefabMetadata<TMeta> where TMeta : IPrefabContextTagSource
    {
        TMeta MetaData { get; }
    }
}
