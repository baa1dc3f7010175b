using System.Collections;

namespace solnerex.core.endorsement
{
    /// Looks at a request (it may ask the player first) and denies it or lets it be.
    public interface IRequestHandler<T> where T : Request
    {
        IEnumerator Handle(T request);
    }
}
