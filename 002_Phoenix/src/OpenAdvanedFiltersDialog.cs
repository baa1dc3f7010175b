using solnerex.core.localization;
using solnerex.core.output;
using solnerex.core.platform;
using phoenix.platform;

namespace phoenix
{
    public class OpenAdvanedFiltersDialog
    {
    }
}
