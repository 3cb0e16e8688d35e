/*
 * Writes one PDF comment line: a percent sign, then the stored characters, then CR LF.
 */
namespace Siemens.Energy.Printing.PDF
{
	using System.Windows.Forms;
	using System.Drawing.Text;
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// A comment line in a PDF file.
    /// </summary>
    internal class PDFComment : IPDFItem
    {
        private char[] Text;

        public PDFComment(string text)
        {
            // Converted once at construction; a null text throws here instead of when the file is
            // built.
            Text = text.ToCharArray();
        }

        public void BuildPDF(PDFFile pdfFile)
        {
            pdfFile.Write("%");
            pdfFile.Write(Text);
            pdfFile.Write("\r\n");
        }
    }
}
