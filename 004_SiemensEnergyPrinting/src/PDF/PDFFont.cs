/*
 * Writes one PDF Type1 font object naming one of the four Helvetica variants, chosen by the bold
 * and italic flags, with no font data embedded. PDFResources creates all four combinations and
 * lists them in its /Font dictionary.
 */
using System;
using System.Text;

namespace Siemens.Energy.Printing.PDF
{
    class PDFFont : PDFObject
    {
        bool Bold = false;
        bool Italic = false;

        public PDFFont(bool bold, bool italic)
        {
            Bold = bold;
            Italic = italic;
        }

        public override void BuildPDF(PDFFile pdfFile)
        {
            System.Text.StringBuilder stringBuffer = new System.Text.StringBuilder();

            stringBuffer.Append(ID.ToString(dataCulture));
            stringBuffer.Append(" ");
            stringBuffer.Append(GenerationNumber.ToString(dataCulture));
            stringBuffer.Append(" obj\r\n");
            stringBuffer.Append("<<\r\n");
            stringBuffer.Append("    /Type /Font\r\n");
            stringBuffer.Append("    /Subtype /Type1\r\n");
            // The /Name entry uses the object ID, while content streams select fonts by the /F1 to
            // /F4 keys that PDFResources assigns.
            stringBuffer.Append("    /Name /F");
            stringBuffer.Append(ID.ToString(dataCulture));
            stringBuffer.Append("\r\n");
            stringBuffer.Append("    /BaseFont /Helvetica" );
            
            // The suffixes give Helvetica, Helvetica-Bold, Helvetica-Oblique or
            // Helvetica-BoldOblique. Bold plus italic appends "-Bold" and then "Oblique" with no
            // second dash.
            if (Bold)
            {
                stringBuffer.Append("-Bold");

                if (Italic)
                {
                    stringBuffer.Append("Oblique");
                }
            }
            else
            {
                if (Italic)
                {
                    stringBuffer.Append("-Oblique");
                }                
            }

            stringBuffer.Append("\r\n");
            stringBuffer.Append("    /Encoding /WinAnsiEncoding\r\n");
            stringBuffer.Append(" >>\r\n");
            stringBuffer.Append("endobj\r\n");

            pdfFile.Write(stringBuffer.ToString());
        }
    }
}
