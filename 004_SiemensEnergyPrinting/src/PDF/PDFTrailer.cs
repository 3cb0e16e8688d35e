/*
 * Writes the trailer dictionary, the startxref offset and the end-of-file marker. It references
 * the info and catalog objects passed in. The caller must fill in the cross-reference byte offset
 * and the entry count before BuildPDF, since both are plain public fields that default to zero.
 */
using System;
using System.Text;

namespace Siemens.Energy.Printing.PDF
{
    class PDFTrailer : IPDFItem
    {
        public PDFTrailer(PDFInfo info, PDFDocumentCatalog documentCatalog)
        {
            this.Info = info;
            this.DocumentCatalog = documentCatalog;
        }

        public long ByteOffsetOfLastCrossReferenceSection;

        public int NumberOfEntiresInCrossReferenceTable;

        PDFInfo Info;
        PDFDocumentCatalog DocumentCatalog;

        public void BuildPDF(PDFFile pdfFile)
        {
            System.Text.StringBuilder stringBuffer = new System.Text.StringBuilder();

            stringBuffer.Append("trailer\r\n");
            stringBuffer.Append("<<\r\n");

            stringBuffer.Append("/Info ");
            stringBuffer.Append(Info.ID.ToString(PDFObject.dataCulture));
            stringBuffer.Append(" ");
            stringBuffer.Append(Info.GenerationNumber.ToString(PDFObject.dataCulture));
            stringBuffer.Append(" R\r\n");

            stringBuffer.Append("/Root ");
            stringBuffer.Append(DocumentCatalog.ID.ToString(PDFObject.dataCulture));
            stringBuffer.Append(" ");
            stringBuffer.Append(DocumentCatalog.GenerationNumber.ToString(PDFObject.dataCulture));
            stringBuffer.Append(" R\r\n");

            stringBuffer.Append("/Size ");
            stringBuffer.Append(NumberOfEntiresInCrossReferenceTable.ToString(PDFObject.dataCulture));
            stringBuffer.Append("\r\n");

            // Both file identifiers are the same GUID, created when this object is constructed. It
            // is written as 32 hex digits once the dashes of its default text form are removed.
            stringBuffer.Append("/ID [\r\n");
            stringBuffer.Append("       <");
            stringBuffer.Append(guid.ToString().Replace("-", ""));
            stringBuffer.Append(">\r\n");
            stringBuffer.Append("       <");
            stringBuffer.Append(guid.ToString().Replace("-", ""));
            stringBuffer.Append(">\r\n");
            stringBuffer.Append("    ]\r\n");
            
            stringBuffer.Append(">>\r\n");

            stringBuffer.Append("startxref\r\n");
            stringBuffer.Append(ByteOffsetOfLastCrossReferenceSection.ToString(PDFObject.dataCulture));
            stringBuffer.Append("\r\n");
            
            // No line break follows the end marker.
            stringBuffer.Append("%%EOF");
            
            pdfFile.Write(stringBuffer.ToString());
        }

        /// <summary>
        /// A new value is made for each trailer, so each generated file gets a different /ID.
        /// </summary>
        public System.Guid guid = Guid.NewGuid();
    }
}
