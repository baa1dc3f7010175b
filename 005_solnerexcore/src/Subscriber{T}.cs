using solnerex.core.data.composition;

/// A subscriber bound to the T component of its provider's data (its model); modelChanged tells when that component changes.
public abstract class Subscriber<T> : Subscriber where T : DataComponent
{
    T current;

    /// The T component of the data, or null when there is none.
    protected virtual T model
    {
        get { return current; }
        set { current = value; }
    }

    /// The model; before the first frame has followed the provider, it is looked up now.
    public T Model
    {
        get
        {
            if (model == null) follow();
            return model;
        }
    }

    private protected override void dataFollowed()
    {
        var newModel = data != null ? data.TryGetOne<T>() : null;
        if (newModel == model) return;
        model = newModel;
        if (newModel != null) modelChanged();
    }

    private protected override void step()
    {
        if (model == null) return;
        update();
    }

    protected virtual void modelChanged() {}
}
