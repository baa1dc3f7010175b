using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace solnerex.core.endorsement
{
    /// Asks each subscribed handler in turn to endorse a request, stopping at the first that denies it.
    public class SubscribableEndorser<T> : MonoBehaviour where T : Request
    {
        readonly List<IRequestHandler<T>> handlers = new List<IRequestHandler<T>>();

        public void Subscribe(IRequestHandler<T> handler)
        {
            if (!handlers.Contains(handler)) handlers.Add(handler);
        }

        public void Unsubscribe(IRequestHandler<T> handler)
        {
            handlers.Remove(handler);
        }

        public IEnumerator Endorse(T request)
        {
            foreach (var handler in handlers.ToArray())
            {
                yield return handler.Handle(request);
                if (request.Denied) yield break;
            }
        }
    }
}
