/*
 * Represents one page object: its media size, a back reference to the page tree node, and
 * references to its content stream and resource dictionary. Callers set Contents and Resources
 * after construction and may flip the orientation. The page is then written as a dictionary of
 * indirect references.
 */
using System;
using System.Text;
using System.Drawing;

namespace Siemens.Energy.Printing.PDF
{
    class PDFPage : PDFObject
    {
        public PDFPage(PDFPages parent, System.Drawing.Size size)
        {
            Parent = parent;
            Size = size;
        }

        public Size Size;
        PDFPages Parent;

        public PDFContents Contents;
        public PDFResources Resources;

        /// <summary>
        /// Swaps width and height only when the current shape does not match the request, so a
        /// second call changes nothing. For example, 595 x 842 with landscape true becomes 842 x
        /// 595 and then stays that way.
        /// </summary>
        public void SetPageOrientation(bool landscape)
        {
            if (landscape)
            {
                if (Size.Height > Size.Width)
                    Size = new Size(Size.Height, Size.Width);
            }
            else
            {
                if (Size.Height < Size.Width)
                    Size = new Size(Size.Height, Size.Width);
            }
        }

        public override void BuildPDF(PDFFile pdfFile)
        {
            // A page without contents writes no object at all.
            if (Contents == null)
                return;
            
            System.Text.StringBuilder stringBuffer = new System.Text.StringBuilder();
        
            stringBuffer.Append(ID.ToString(dataCulture));
            stringBuffer.Append(" ");
            stringBuffer.Append(GenerationNumber.ToString(dataCulture));
            stringBuffer.Append(" obj\r\n");

            stringBuffer.Append("<<");
            stringBuffer.Append("/Type /Page\r\n");
            
            stringBuffer.Append("    /Parent ");
            stringBuffer.Append(Parent.ID.ToString(dataCulture));
            stringBuffer.Append(" ");
            stringBuffer.Append(Parent.GenerationNumber.ToString(dataCulture));
            stringBuffer.Append(" R \r\n");

            // The media box starts at the origin, so Size gives the page extent in PDF units.
            stringBuffer.Append("    /MediaBox[0 0 ");
            stringBuffer.Append(Size.Width.ToString(dataCulture));
            stringBuffer.Append(" ");
            stringBuffer.Append(Size.Height.ToString(dataCulture));
            stringBuffer.Append("]\r\n");

            stringBuffer.Append("    /Contents ");
            stringBuffer.Append(Contents.ID.ToString(dataCulture));
            stringBuffer.Append(" ");
            stringBuffer.Append(Contents.GenerationNumber.ToString(dataCulture));
            stringBuffer.Append(" R \r\n");

            // Resources is dereferenced here without a null check, so it must be set whenever
            // Contents is.
            stringBuffer.Append("    /Resources ");
            stringBuffer.Append(Resources.ID.ToString(dataCulture));
            stringBuffer.Append(" ");
            stringBuffer.Append(Resources.GenerationNumber.ToString(dataCulture));
            stringBuffer.Append(" R \r\n");

            stringBuffer.Append(">>\r\n");
            stringBuffer.Append("endobj\r\n");

            pdfFile.Write(stringBuffer.ToString());
        }
    }
}
