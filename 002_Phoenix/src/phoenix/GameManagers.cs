using solnerex.core;
using UnityEngine;

namespace phoenix
{
    /// Finds the game-wide managers of the boot scene.
    public static class GameManagers
    {
        /// <summary>
        /// Uses FindOrThrow, so a missing manager fails here and callers never get null.
        /// </summary>
        public static T GetMgr<T>() where T : Component, IGameManager
        {
            return Finder.FindOrThrow<T>();
        }
    }
}
