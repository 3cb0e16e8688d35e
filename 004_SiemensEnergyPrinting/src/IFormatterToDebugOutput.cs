/*
 * Formatter for debug output, configured in one call through flags for HTML splitting, an error
 * overview and table details.
 */
namespace Siemens.Energy.Printing
{
    public interface IFormatterToDebugOutput : IFormatter
    {
        void InitDebugOutputStyle(bool splitHtmlFiles, bool withErrorOverview, bool withTableColType, bool withTableRowState, bool withTableErrors);
        string TableRowNumberHeading { get; set; }
    }
}
