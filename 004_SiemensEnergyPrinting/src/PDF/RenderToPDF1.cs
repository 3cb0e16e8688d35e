/*
 * Translates drawing calls into render objects that are appended to a PDFFile in call order. Line
 * coordinates are truncated to whole points. Text is anchored at the rectangle's bottom, one unit
 * right of its left edge. Underline and strikeout are drawn as separate black lines added before
 * the text itself.
 */
using System.Drawing;
using System.Drawing.Printing;

using Siemens.Energy.Printing;


namespace Siemens.Energy.Printing.PDF
{
    /// <summary>
    /// Implements IRenderToPDF on top of a PDFFile
    /// </summary>
    class RenderToPDF1 : IRenderToPDF
    {
        /// <summary>
        /// Target file; every Add call appends to it, and PageSize is read from it.
        /// </summary>
        PDFFile m_file;

        /// <summary>
        /// Create a rendering helper for the PDF manager.
        /// </summary>
        /// <param name="file">A PDFFile object this helper will target.</param>
        public RenderToPDF1(PDFFile file)
        {
            m_file = file;
        }

        public Size PageSize
        {
            get { return m_file.PageSize; }
        }

        public void SetPageOrientation(Orientation orientation)
        {
            // The file is told only whether the orientation is landscape; every other value counts
            // as not landscape.
            m_file.SetPageOrientation(orientation == Orientation.Landscape);
        }

        public void AddBox(RectangleF rect, int lineWidth, Color color)
        {
            m_file.Add(new PDF_RenderBox(rect, lineWidth, color));
        }

        public void AddBox(Color colorFill, RectangleF rect, int lineWidth, Color color)
        {
            // boxes are an area so they have a border and a fill color.
            m_file.Add(new PDF_RenderBox(colorFill, rect, lineWidth, color));
        }

        /// <summary>
        /// Casting to int drops fractions, so 10.7 becomes 10.
        /// </summary>
        public void AddLine(PointF pointFrom, PointF pointTo, int lineWidth)
        {
            //lines are simple objects
            m_file.Add(new PDF_RenderLine(new Point((int)pointFrom.X, (int)pointFrom.Y), new Point((int)pointTo.X, (int)pointTo.Y), lineWidth));
        }

        public void AddLine(PointF pointFrom, PointF pointTo, int lineWidth, Color color)
        {
            //lines are simple objects
            m_file.Add(new PDF_RenderLine(new Point((int)pointFrom.X, (int)pointFrom.Y), new Point((int)pointTo.X, (int)pointTo.Y), lineWidth, color));
        }

        public void AddText(string text, RectangleF rect, Font font, StringAlignment align)
        {
            // Decorations are lines one eighth of the height below the top for underline and at
            // mid-height for strikeout; bold fonts use width 2 and sit one unit higher. Example:
            // top 100 and height 16 give an underline at 102, or 101 when bold, and a strikeout at
            // 108.
            if (font.Underline)
            {
                if (font.Bold)
                {
                    Point ptStart = new Point((int)rect.Left, (int)(rect.Top + rect.Height / 8) - 1);
                    Point ptEnd = new Point((int)rect.Right, (int)(rect.Top + rect.Height / 8) - 1);
                    ((IRenderToPDF)this).AddLine(ptStart, ptEnd, 2, Color.Black);
                }
                else
                {
                    Point ptStart = new Point((int)rect.Left, (int)(rect.Top + rect.Height / 8));
                    Point ptEnd = new Point((int)rect.Right, (int)(rect.Top + rect.Height / 8));
                    ((IRenderToPDF)this).AddLine(ptStart, ptEnd, 1, Color.Black);
                }
            }

            if (font.Strikeout)
            {
                if (font.Bold)
                {
                    Point ptStart = new Point((int)rect.Left, (int)(rect.Top + rect.Height / 2) - 1);
                    Point ptEnd = new Point((int)rect.Right, (int)(rect.Top + rect.Height / 2) - 1);
                    ((IRenderToPDF)this).AddLine(ptStart, ptEnd, 2, Color.Black);
                }
                else
                {
                    Point ptStart = new Point((int)rect.Left, (int)(rect.Top + rect.Height / 2));
                    Point ptEnd = new Point((int)rect.Right, (int)(rect.Top + rect.Height / 2));
                    ((IRenderToPDF)this).AddLine(ptStart, ptEnd, 1, Color.Black);
                }
            }

            int FtMode;
            // Chooses one of four font modes from bold and italic: 1 plain, 2 bold, 3 italic, 4
            // bold italic.
            if (font.Bold)
            {
                if (font.Italic)
                {
                    FtMode = 4;
                }
                else
                {
                    FtMode = 2;
                }
            }
            else
            {
                if (font.Italic)
                {
                    FtMode = 3;
                }
                else
                {
                    FtMode = 1;
                }
            }
            PointF pt = new PointF(rect.Left+1, rect.Bottom);
           // The size passed is the font size times 1.4, truncated, so a size of 10 gives 14.
           m_file.Add(new PDF_RenderText(text, pt, FtMode, (int)(font.Size*1.4))); 
        }

        public void AddImage(Bitmap bitmap, RectangleF rect)
        {
            m_file.Add(new PDF_RenderImage(bitmap, rect));
        }
    }
}
