/*
 * Formatter that prints a document to a device using System.Drawing.Printing printer and page
 * settings, with optional dump and EMF file names.
 */
using System.Drawing.Printing;

namespace Siemens.Energy.Printing
{
    public interface IFormatterToDevice : IFormatter
    {
        PrinterSettings PrinterSettings { get; set; }
        PageSettings PageSettings { get; set; }
        bool InitPageSettings();
        void Print(IDocument documentData);
        string DumpFileName { get; set; }
        string EmfFileName { get; set; }
    }
}
