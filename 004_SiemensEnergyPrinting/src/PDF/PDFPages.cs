/*
 * Writes the page tree node that lists every page added through AddPage. Each PDFPage keeps a
 * reference back to this node as its /Parent, and this node lists the pages as /Kids in the order
 * they were added.
 */
using System;
using System.Text;

namespace Siemens.Energy.Printing.PDF
{
    class PDFPages : PDFObject
    {
        /// <summary>
        /// Holds PDFPage instances in insertion order. The foreach below casts each element, so any
        /// other type added here would fail when the PDF is built.
        /// </summary>
        System.Collections.ArrayList PageArray = new System.Collections.ArrayList();

        public void AddPage(PDFPage page)
        {
            this.PageArray.Add(page);
        }

        public PDFPages()
        {
        }

        public override void BuildPDF(PDFFile pdfFile)
        {
            System.Text.StringBuilder stringBuffer = new System.Text.StringBuilder();
        
            stringBuffer.Append(ID.ToString(dataCulture));
            stringBuffer.Append(" ");
            stringBuffer.Append(GenerationNumber.ToString(dataCulture));
            stringBuffer.Append(" obj\r\n");
            stringBuffer.Append("<<");
            stringBuffer.Append("/Type /Pages\r\n");
        
            // /Count is the number of AddPage calls, including any repeated page.
            stringBuffer.Append("    /Count ");
            stringBuffer.Append(PageArray.Count.ToString(dataCulture));
            stringBuffer.Append("\r\n");

            // With no pages, the /Kids array is left out and /Count is 0.
            if (PageArray.Count > 0)
            {
                stringBuffer.Append("    /Kids [\r\n");

                foreach (PDFPage page in PageArray)
                {
                    stringBuffer.Append("          ");
                    stringBuffer.Append(page.ID.ToString(dataCulture));
                    stringBuffer.Append(" ");
                    stringBuffer.Append(page.GenerationNumber.ToString(dataCulture));
                    stringBuffer.Append(" R \r\n");
                }

                stringBuffer.Append("          ]\r\n");
            }

            stringBuffer.Append(">>\r\n");
            stringBuffer.Append("endobj\r\n");

            pdfFile.Write(stringBuffer.ToString());
        }
    }
}
