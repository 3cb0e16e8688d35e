/*
 * Writes a procedure set object holding the fixed array [/PDF /Text]; PDFResources refers to it
 * under /ProcSet.
 */
using System.Text;

namespace Siemens.Energy.Printing.PDF
{
    class PDFProcSet : PDFObject
    {
        public PDFProcSet()
        {
        }

        public override void BuildPDF(PDFFile pdfFile)
        {
            System.Text.StringBuilder stringBuffer = new System.Text.StringBuilder();
        
            stringBuffer.Append(ID.ToString(dataCulture));
            stringBuffer.Append(" ");
            stringBuffer.Append(GenerationNumber.ToString(dataCulture));
            stringBuffer.Append(" obj\r\n");
            // The body is a bare array rather than a dictionary, so no << >> delimiters surround
            // it.
            stringBuffer.Append("[/PDF /Text]\r\n");
            stringBuffer.Append("endobj\r\n");

            pdfFile.Write(stringBuffer.ToString());
        }
    }
}
