using solnerex.core.data.composition;
using UnityEngine;

/// A behaviour that follows the data held by the nearest SubscriptionProvider up its hierarchy, each frame.
public abstract class Subscriber : MonoBehaviour
{
    SubscriptionProvider provider;

    /// The composition the provider holds, or null.
    public DataComposition Data { get; private set; }

    protected DataComposition data
    {
        get { return Data; }
    }

    void OnEnable()
    {
        onEnable();
    }

    void Start()
    {
        start();
        follow();
        started();
    }

    void Update()
    {
        follow();
        step();
    }

    void OnDisable()
    {
        onDisable();
    }

    void OnDestroy()
    {
        onDestroy();
    }

    /// Takes up the provider's current data, calling dataChanged when it differs.
    private protected void follow()
    {
        if (provider == null) provider = GetComponentInParent<SubscriptionProvider>();
        var newData = provider != null ? provider.Data : null;
        if (newData != Data)
        {
            Data = newData;
            if (Data != null) dataChanged();
        }
        dataFollowed();
    }

    private protected virtual void dataFollowed() {}

    private protected virtual void started() {}

    private protected virtual void step()
    {
        update();
    }

    protected virtual void start() {}

    protected virtual void update() {}

    protected virtual void onEnable() {}

    protected virtual void onDisable() {}

    protected virtual void onDestroy() {}

    protected virtual void dataChanged() {}
}
