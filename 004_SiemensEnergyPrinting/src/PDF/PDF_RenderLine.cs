/*
 * Emits content-stream operators that stroke one straight line between two integer points in a
 * given width and color, then sets the stroke color back to black.
 */
using System.Text;
using System.Drawing;
using System.Globalization;

namespace Siemens.Energy.Printing.PDF
{
    class PDF_RenderLine : IPDFRenderer
    {
        Point PointFrom;
        Point PointTo;
        int LineWidth;
        /// <summary>
        /// Stays black when the three-argument constructor is used.
        /// </summary>
        Color Color = Color.Black;
    
        public PDF_RenderLine(Point pointFrom, Point pointTo, int lineWidth)
        {
            this.PointFrom = pointFrom;
            this.PointTo = pointTo;
            this.LineWidth = lineWidth;
        }

        public PDF_RenderLine(Point pointFrom, Point pointTo, int lineWidth, Color color)
        {
            this.PointFrom = pointFrom;
            this.PointTo = pointTo;
            this.LineWidth = lineWidth;
            Color = color;
        }
        
        public void BuildPDFStream(System.IO.BinaryWriter binWriter)
        {
            System.Text.StringBuilder stringBuffer = new System.Text.StringBuilder();
        
            // Color channels become 0..1 values with up to three decimals under en-US, so pure red
            // writes "1 0 0 RG".
            stringBuffer.AppendFormat(new CultureInfo("en-US"),"{0:0.###} {1:0.###} {2:0.###} RG\r\n", Color.R / 255f, Color.G / 255f, Color.B / 255f);
            stringBuffer.Append(LineWidth.ToString(PDFObject.dataCulture));
            stringBuffer.Append(" w\r\n");
            // m moves to the start point, l adds a segment to the end point, and S strokes it. For
            // example, (10, 20) to (110, 20) gives "10 20 m", "110 20 l", "S".
            stringBuffer.Append(PointFrom.X.ToString(PDFObject.dataCulture));
            stringBuffer.Append(" ");
            stringBuffer.Append(PointFrom.Y.ToString(PDFObject.dataCulture));
            stringBuffer.Append(" m\r\n");
            stringBuffer.Append(PointTo.X.ToString(PDFObject.dataCulture));
            stringBuffer.Append(" ");
            stringBuffer.Append(PointTo.Y.ToString(PDFObject.dataCulture));
            stringBuffer.Append(" l\r\n");
            stringBuffer.Append("S\r\n");
            //default color
            stringBuffer.Append("0.0 0.0 0.0 RG\r\n");

            binWriter.Write(stringBuffer.ToString().ToCharArray());
        }
    }
}
