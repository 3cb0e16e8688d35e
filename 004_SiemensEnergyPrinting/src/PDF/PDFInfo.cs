/*
 * Writes the document information dictionary. It holds creation and modification dates, the user
 * account name as author, a fixed title, and the paths of the running executable and of the
 * assembly holding this class as creator and producer. Both dates share one timestamp taken when
 * BuildPDF runs.
 */
using System;
using System.Text;
using System.Diagnostics;

namespace Siemens.Energy.Printing.PDF
{
    class PDFInfo : PDFObject
    {
        public PDFInfo()
        {
        }
    
        public override void BuildPDF(PDFFile pdfFile)
        {
            Process currentProcess = Process.GetCurrentProcess();
            string fileName = currentProcess.MainModule.FileName;

            System.Text.StringBuilder stringBuffer = new System.Text.StringBuilder();

            // Formatted with the shared data culture so the digits are not localised. The offset
            // suffix appended below is fixed text and does not come from the clock.
            string Date = DateTime.Now.ToString("yyyyMMddHHmmss", PDFObject.dataCulture);
            
            stringBuffer.Append(ID.ToString(dataCulture));
            stringBuffer.Append(" ");
            stringBuffer.Append(GenerationNumber.ToString(dataCulture));
            stringBuffer.Append(" obj\r\n");
            stringBuffer.Append("<<\r\n");
            
            stringBuffer.Append("    /ModDate(D:");
            stringBuffer.Append(Date);
            stringBuffer.Append("+02'00')\r\n");

            stringBuffer.Append("    /CreationDate(D:");
            stringBuffer.Append(Date);
            stringBuffer.Append("+02'00')\r\n");

            stringBuffer.Append("    /Author(");
            stringBuffer.Append(System.Environment.UserName);
            stringBuffer.Append(")\r\n");

            stringBuffer.Append("    /Title(Siemens Energy Documentation)\r\n");

            stringBuffer.Append("    /Creator(");
            // Backslash is the escape character in PDF literal strings, so each one is doubled: a
            // path like C:\tools\app.exe becomes C:\\tools\\app.exe.
            stringBuffer.Append(fileName.Replace("\\","\\\\"));
            stringBuffer.Append(")\r\n");

            stringBuffer.Append("    /Producer(");
            stringBuffer.Append(GetType().Assembly.Location.Replace("\\","\\\\"));
            stringBuffer.Append(" V");
            stringBuffer.Append(GetType().Assembly.GetName().Version.ToString());
            stringBuffer.Append(")\r\n");

            stringBuffer.Append(">>\r\n");
            stringBuffer.Append("endobj\r\n");

            pdfFile.Write(stringBuffer.ToString());            
        }
    }
}
