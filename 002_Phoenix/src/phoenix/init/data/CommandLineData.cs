/*
 * Holds a batch mode flag plus a GAS user ID and token.
 */
using solnerex.core.data.composition;

namespace phoenix.init.data
{
    public class CommandLineData : DataComponent
    {
        public bool BatchMode;
        public long GASUserID;
        public string GASAuthToken;
    }
}
