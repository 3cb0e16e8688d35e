/*
 * Emits content-stream operators for a rectangle with a border color and an optional fill. Each
 * constructor copies the rectangle and line width, and only the two that take a fill color set
 * Filled. After drawing, both fill and stroke colors are reset to black, so the next operators in
 * the same stream start from black.
 */
using System.Text;
using System.Drawing;
using System.Globalization;

namespace Siemens.Energy.Printing.PDF
{
    class PDF_RenderBox : IPDFRenderer
    {
        Color Bordercolor = Color.Black;
        RectangleF Rectangle;
        int LineWidth;
        bool Filled = false;
        Color Fillcolor = Color.LightGray;

        public PDF_RenderBox(RectangleF rectangle, int lineWidth)
        {
            Rectangle = new RectangleF(rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height);
            LineWidth = lineWidth;
        }

        public PDF_RenderBox(Color bordercolor, RectangleF rectangle, int lineWidth)
        {
            Rectangle = new RectangleF(rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height);
            LineWidth = lineWidth;
            Bordercolor = bordercolor;
        }

        public PDF_RenderBox(RectangleF rectangle, int lineWidth, Color fillcolor)
        {
            Rectangle = new RectangleF(rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height);
            LineWidth = lineWidth;
            Filled = true;
            Fillcolor = fillcolor;
        }

        public PDF_RenderBox(Color bordercolor, RectangleF rectangle, int lineWidth, Color fillcolor)
        {
            Rectangle = new RectangleF(rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height);
            LineWidth = lineWidth;
            Filled = true;
            Bordercolor = bordercolor;
            Fillcolor = fillcolor;
        }

        public void BuildPDFStream(System.IO.BinaryWriter binWriter)
        {
            System.Text.StringBuilder stringBuffer = new System.Text.StringBuilder();
            
            // The line width is an int, so a width below one unit cannot be requested.
            stringBuffer.Append(LineWidth.ToString(PDFObject.dataCulture));
            stringBuffer.Append(" w\r\n");

            
            
            // Coordinates and color components are formatted with en-US so the decimal separator
            // is a point whatever the thread culture.
            System.Globalization.CultureInfo nonLocalizedCulture = new CultureInfo("en-US");
            // Each channel is scaled to 0..1 and shown with up to three decimals. LightGray (211,
            // 211, 211) gives "0.827 0.827 0.827 RG", and black gives "0 0 0 RG".
            stringBuffer.AppendFormat(nonLocalizedCulture, "{0:0.###} {1:0.###} {2:0.###} RG\r\n", Bordercolor.R / 255f, Bordercolor.G / 255f, Bordercolor.B / 255f);            
            
            if (Filled)
            {
                stringBuffer.AppendFormat(nonLocalizedCulture, "{0:0.###} {1:0.###} {2:0.###} rg\r\n", Fillcolor.R / 255f, Fillcolor.G / 255f, Fillcolor.B / 255f);
            }

            // The re operator takes x, y, width and height. The values pass through unchanged, so
            // callers must supply coordinates already in PDF user space.
            stringBuffer.Append(Rectangle.X.ToString(nonLocalizedCulture));
            stringBuffer.Append(" ");
            stringBuffer.Append(Rectangle.Y.ToString(nonLocalizedCulture));
            stringBuffer.Append(" ");
            stringBuffer.Append(Rectangle.Width.ToString(nonLocalizedCulture));
            stringBuffer.Append(" ");
            stringBuffer.Append(Rectangle.Height.ToString(nonLocalizedCulture));
            stringBuffer.Append(" re\r\n");
        

            // B fills with the rg color and strokes with the RG color in one step.
            if (Filled)
            {
                stringBuffer.Append("B\r\n");
            }

            stringBuffer.Append("S\r\n");

            //default color
            stringBuffer.Append("0.0 0.0 0.0 rg\r\n");
            stringBuffer.Append("0.0 0.0 0.0 RG\r\n");

        
            binWriter.Write(stringBuffer.ToString().ToCharArray());
        }
    }
}
