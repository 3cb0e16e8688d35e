/*
 * Emits one text object that draws a string at a point, using one of the resource fonts /F1 to /F4
 * at an integer size. The string is escaped for a PDF literal string, and its bytes are written in
 * the default encoding between the parentheses.
 */
using System;
using System.Text;
using System.IO;
using System.Drawing;

namespace Siemens.Energy.Printing.PDF
{
    class PDF_RenderText : IPDFRenderer
    {
        string Text;
        System.Drawing.Point Point;
        int FontID;
        int FontSize;
    
        public PDF_RenderText(string text, PointF point, int fontID, int fontSize)
        {
            this.Text = text;
            //no PointF -> lose decimal digits
            this.Point = new Point((int)(point.X),(int)(point.Y));
            this.FontID = fontID;
            this.FontSize = fontSize;
        }
    
        public void BuildPDFStream(System.IO.BinaryWriter binWriter)
        {
            // Backslashes are doubled first so the escapes added afterwards are not doubled again.
            // Parentheses get a backslash so they cannot close the literal; for example, "a(b)"
            // becomes "a\(b\)". Carriage returns, line feeds, tabs and form feeds each become two
            // backslashes followed by a letter.
            string escapedText = this.Text.Replace("\\", "\\\\").Replace("\r", "\\\\r").Replace("\n", "\\\\n").Replace("\t", "\\\\t").Replace("\f", "\\\\f").Replace("(","\\(").Replace(")","\\)");

            System.Text.StringBuilder stringBuffer = new System.Text.StringBuilder();

            stringBuffer.Append("BT \r\n");

            stringBuffer.Append("/F");
            stringBuffer.Append(FontID.ToString(PDFObject.dataCulture));
            stringBuffer.Append(" ");
            stringBuffer.Append(FontSize.ToString(PDFObject.dataCulture));
            stringBuffer.Append(" Tf\r\n");

            stringBuffer.Append(Point.X.ToString(PDFObject.dataCulture));
            stringBuffer.Append(" ");
            stringBuffer.Append(Point.Y.ToString(PDFObject.dataCulture));
            stringBuffer.Append(" Td\r\n");

            stringBuffer.Append("(");
            binWriter.Write(stringBuffer.ToString().ToCharArray());
            stringBuffer.Length=0;

            MemoryStream stream = new MemoryStream();
            // Encoding.Default picks its code page from the runtime and system. GetBuffer can be
            // longer than the data, so only Length bytes are copied.
            StreamWriter UT8Writer = new StreamWriter(stream, Encoding.Default);
            UT8Writer.Write(escapedText);
            UT8Writer.Flush();
            binWriter.Write(stream.GetBuffer(), 0, (int)stream.Length);
            UT8Writer.Close();
       
            stringBuffer.Append(") Tj\r\n");
            stringBuffer.Append("ET\r\n");
        
            binWriter.Write(stringBuffer.ToString().ToCharArray());
        }
    }
}
