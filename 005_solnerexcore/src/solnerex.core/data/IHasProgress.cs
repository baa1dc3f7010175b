namespace solnerex.core.data
{
    /// Something whose progress can be shown: GetPercent() runs from 0 to 1.
    public interface IHasProgress
    {
        float GetPercent();
    }
}
