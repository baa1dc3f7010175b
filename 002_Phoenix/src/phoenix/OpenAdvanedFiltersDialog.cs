/*
 * Declares an empty class with no fields or methods.
 */
using solnerex.core.localization;
using solnerex.core.platform;
using phoenix.platform;

namespace phoenix
{
    public class OpenAdvanedFiltersDialog
    {
    }
}
