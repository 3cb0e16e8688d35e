/*
 * Formatter that shows a document preview owned by a Windows Forms window.
 */
using System.Windows.Forms;

namespace Siemens.Energy.Printing
{
    public interface IFormatterToPreview : IFormatter
    {
        void Preview(IDocument documentData, IWin32Window owner);
    }
}
