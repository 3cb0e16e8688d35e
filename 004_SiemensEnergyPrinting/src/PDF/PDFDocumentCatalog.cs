/*
 * Writes the catalog object, whose /Pages entry is an indirect reference "ID generation R" to the
 * pages object; for example, catalog 3 with pages 4 gives "3 0 obj" and "/Pages 4 0 R".
 */
namespace Siemens.Energy.Printing.PDF
{
	using System;
	using System.Text;

	/// <summary>
	/// The document catalog object of a PDF file.
	/// </summary>
    internal class PDFDocumentCatalog : PDFObject
    {
        public PDFPages Pages;

        public PDFDocumentCatalog()
            : base()
        {

        }

        public override void BuildPDF(PDFFile pdfFile)
        {
			// With no Pages, nothing at all is written for this object.
			if (Pages == null)
			{
				return;
			}

			// The whole object is assembled first and handed to the file in one Write.
			StringBuilder tempPage = new StringBuilder();

            tempPage.Append(ID.ToString(PDFObject.dataCulture));
			tempPage.Append(" ");
			tempPage.Append(GenerationNumber.ToString(PDFObject.dataCulture));
			tempPage.Append(" obj\r\n");
			tempPage.Append("<</Type /Catalog\r\n");
			tempPage.Append("    /Pages ");
            tempPage.Append(Pages.ID.ToString(PDFObject.dataCulture));
			tempPage.Append(" ");
			tempPage.Append(Pages.GenerationNumber.ToString(PDFObject.dataCulture));
			tempPage.Append(" R\r\n");
			tempPage.Append(">>\r\n");
			tempPage.Append("endobj\r\n");

            pdfFile.Write(tempPage.ToString());
        }
    }
}
