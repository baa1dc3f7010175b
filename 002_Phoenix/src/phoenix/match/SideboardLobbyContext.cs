/*
 * A data component that carries one settable Complete flag; nothing in this class reads or changes
 * it.
 */
using solnerex.core.data.composition;

namespace phoenix.match
{
    class SideboardLobbyContext : DataComponent
    {
        #region Public Properties

        public bool Complete { get; set; }

        #endregion

        #region Constructors

        public SideboardLobbyContext()
        {
        }

        #endregion
    }
}
