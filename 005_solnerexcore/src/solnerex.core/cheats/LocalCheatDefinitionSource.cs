using System.Collections.Generic;
using UnityEngine;

namespace solnerex.core.cheats
{
    /// A behaviour of the scene that names the cheats the client knows; Cheats reads them.
    public abstract class LocalCheatDefinitionSource : MonoBehaviour
    {
        private List<CheatDefinition> definitions;

        public IList<CheatDefinition> Definitions
        {
            get
            {
                if (definitions == null)
                {
                    definitions = new List<CheatDefinition>();
                    setupLocalDefinitions(definitions);
                }
                return definitions;
            }
        }

        protected abstract void setupLocalDefinitions(List<CheatDefinition> definitions);
    }
}
