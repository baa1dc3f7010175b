using solnerex.core.data.composition;
using UnityEngine;

/// A behaviour that shows a model given to it directly, calling dirtyUpdate when the model or its version changes.
public abstract class VersionedView<T> : MonoBehaviour where T : class, IVersionedModel
{
    T current;
    T renderedModel;
    ulong renderedVersion;

    public virtual T Model
    {
        get { return current; }
        set { current = value; }
    }

    /// The version that decides a new render; subclasses add the versions of other things they show.
    protected virtual ulong currentModelVersion
    {
        get { return Model.Version; }
    }

    protected virtual void OnEnable() {}

    protected virtual void Start() {}

    protected virtual void Update()
    {
        if (Model == null) return;
        var now = currentModelVersion;
        if (Model == renderedModel && now == renderedVersion) return;
        renderedModel = Model;
        renderedVersion = now;
        dirtyUpdate();
    }

    /// Makes the next frame render the model again.
    protected virtual void modelChanged()
    {
        renderedModel = null;
    }

    protected abstract void dirtyUpdate();
}
