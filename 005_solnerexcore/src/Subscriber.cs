using solnerex.core.data.composition;
using UnityEngine;

/// A behaviour bound to the T component of the data held by the nearest SubscriptionProvider up its hierarchy.
/// It follows that provider's data each frame; the hooks tell subclasses when data or model change.
public abstract class Subscriber<T> : MonoBehaviour where T : DataComponent
{
    SubscriptionProvider provider;
    T current;

    /// The composition the provider holds, or null.
    protected DataComposition data { get; private set; }

    /// The T component of data, or null when there is none.
    protected virtual T model
    {
        get { return current; }
        set { current = value; }
    }

    public T Model
    {
        get { return model; }
    }

    void OnEnable()
    {
        onEnable();
    }

    void Start()
    {
        start();
        bind();
        if (model != null) render();
    }

    void Update()
    {
        bind();
        if (model == null) return;
        update();
        render();
    }

    void OnDisable()
    {
        onDisable();
    }

    void OnDestroy()
    {
        onDestroy();
    }

    /// Takes up the provider's current data and model, calling dataChanged and modelChanged when they differ.
    void bind()
    {
        if (provider == null) provider = GetComponentInParent<SubscriptionProvider>();
        var newData = provider != null ? provider.Data : null;
        if (newData != data)
        {
            data = newData;
            if (data != null) dataChanged();
        }
        var newModel = data != null ? data.TryGetOne<T>() : null;
        if (newModel != model)
        {
            model = newModel;
            if (newModel != null) modelChanged();
        }
    }

    /// Brings the view up to date with the model; the versioned subscriber renders here.
    private protected virtual void render() {}

    protected virtual void start() {}

    protected virtual void update() {}

    protected virtual void onEnable() {}

    protected virtual void onDisable() {}

    protected virtual void onDestroy() {}

    protected virtual void dataChanged() {}

    protected virtual void modelChanged() {}
}
