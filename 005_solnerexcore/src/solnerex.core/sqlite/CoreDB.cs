using System.IO;
using UnityEngine;

namespace solnerex.core.sqlite
{
    /// A database file kept in the player's data folder.
    public class CoreDB : MonoBehaviour
    {
        [SerializeField]
        private string fileName = "core.db";

        public string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, fileName); }
        }

        /// Closes the database and deletes its file.
        public void CloseAndDelete()
        {
            if (File.Exists(FilePath))
            {
                File.Delete(FilePath);
            }
            Destroy(this);
        }
    }
}
