using solnerex.core.data.composition;

/// A subscriber that renders its model (dirtyUpdate) once it has one, and again each time the model or its version changes.
public abstract class VersionedSubscriber<T> : Subscriber<T> where T : DataComponent, IVersionedModel
{
    T renderedModel;
    ulong renderedVersion;

    /// The version that decides a new render; subclasses add the versions of other things they show.
    protected virtual ulong version
    {
        get { return model.Version; }
    }

    private protected override void started()
    {
        render();
    }

    private protected override void step()
    {
        base.step();
        render();
    }

    void render()
    {
        if (model == null) return;
        var now = version;
        if (model == renderedModel && now == renderedVersion) return;
        renderedModel = model;
        renderedVersion = now;
        dirtyUpdate();
    }

    protected abstract void dirtyUpdate();
}
