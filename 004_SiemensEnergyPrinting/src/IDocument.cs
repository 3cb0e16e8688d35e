/*
 * Public document interface that joins content and style settings with output operations. Each
 * output call takes the formatter kind it needs: preview, device, file or string.
 */
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Siemens.Energy.Printing
{
    [ComVisible(false)]
    public interface IDocument : IDocumentContent, IDocumentStyleSettings
    {
        void Preview(IFormatterToPreview Formatter, IWin32Window owner);
        void Preview(IFormatterToPreview Formatter);
        void Print(IFormatterToDevice Formatter);
        void PrintToFile(string fileName, IFormatterToFile Formatter);
        string PrintToString(IFormatterToString Formatter);
        void SaveAsDialog(IFormatterToFile Formatter);
    }
}
