// Stand-in for InControl's keyboard device: the keys the player (or a test) holds down.
using System.Collections.Generic;

namespace InControl
{
    public static class Keyboard
    {
        private static readonly HashSet<Key> held = new HashSet<Key>();

        public static IEnumerable<Key> HeldKeys { get { return held; } }

        public static void SetKey(Key key, bool down)
        {
            if (down)
            {
                held.Add(key);
            }
            else
            {
                held.Remove(key);
            }
        }
    }
}
