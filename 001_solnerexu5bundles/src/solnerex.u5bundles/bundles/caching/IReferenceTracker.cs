/*
 * Contract reporting a reference's source name and whether it is still alive.
 */
namespace solnerex.u5bundles.bundles.caching
{
    public interface IReferenceTracker
    {
        string GetSourceName();
        bool StillAlive();
    }
}
