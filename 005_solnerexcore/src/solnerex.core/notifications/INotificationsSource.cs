using System.Collections.Generic;
using solnerex.core.data.async;
using solnerex.core.data.composition;

namespace solnerex.core.notifications
{
    /// Where the Notifications come from, and where acknowledgements go.
    public interface INotificationsSource : IAsyncData, IVersionedModel
    {
        IEnumerable<Notification> All { get; }

        void Acknowledge(Notification notification);
    }
}
