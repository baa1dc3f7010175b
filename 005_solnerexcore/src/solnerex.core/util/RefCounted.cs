using System;

namespace solnerex.core.util
{
    /// An object shared by several holders: each holder disposes it once, and the last one cleans it up.
    public abstract class RefCounted<T> : IDisposable where T : RefCounted<T>
    {
        public delegate void CleanupHandler(T item);

        readonly CleanupHandler cleanupHandler;
        int refCount = 1;

        protected RefCounted(CleanupHandler cleanupHandler)
        {
            this.cleanupHandler = cleanupHandler;
        }

        public void IncrementRefCount()
        {
            refCount++;
        }

        public void Dispose()
        {
            if (refCount == 0) return;
            refCount--;
            if (refCount == 0 && cleanupHandler != null) cleanupHandler((T)this);
        }
    }
}
