using System.IO;
using UnityEngine;

namespace solnerex.core
{
    /// Paths of the app's own files.
    public static class Paths
    {
        public static string AppDataPath(string name)
        {
            return Path.Combine(Application.persistentDataPath, name);
        }
    }
}
