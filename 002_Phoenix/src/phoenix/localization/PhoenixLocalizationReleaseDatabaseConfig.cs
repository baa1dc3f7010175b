/*
 * Configures the SQLite locale repository on the same GameObject: in Start it calls InitDB with
 * this component as the config and external binaries turned off, and it reports schema version 1
 * with no prebuilt database path.
 */
using UnityEngine;

namespace phoenix.localization
{
    public class PhoenixLocalizationReleaseDatabaseConfig : MonoBehaviour, solnerex.core.localization.IDatabaseConfig
    {
        private void Start()
        {
            var localeRepoNew = GetComponent<solnerex.core.sqlite.localization.provider.SqliteLocaleRepository>();
            localeRepoNew.InitDB(this, useExternalBinaries: false);
        }

        int solnerex.core.localization.IDatabaseConfig.SchemaVersion
        {
            get
            {
                return 1;
            }
        }

        string solnerex.core.localization.IDatabaseConfig.PrebuiltPath
        {
            get
            {
                return null;
            }
        }
    }
}
