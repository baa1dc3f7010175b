using System;

namespace solnerex.core.settings.serverSettings
{
    /// Hands each saved change of a server setting (its key and new value) to whoever sends it to the server.
    public static class ServerSettingSender
    {
        public static event Action<int, object> Changed;

        internal static void Send(int key, object value)
        {
            var changed = Changed;
            if (changed != null)
            {
                changed(key, value);
            }
        }
    }
}
