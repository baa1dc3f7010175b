namespace solnerex.core.rendererManagement
{
    /// A renderer a RenderProvider made for a composition: the prefab it came from and the instance in the scene.
    public class RendererInfo
    {
        public readonly SubscriptionProvider Prefab;

        public readonly SubscriptionProvider Instance;

        public RendererInfo(SubscriptionProvider prefab, SubscriptionProvider instance)
        {
            Prefab = prefab;
            Instance = instance;
        }
    }
}
