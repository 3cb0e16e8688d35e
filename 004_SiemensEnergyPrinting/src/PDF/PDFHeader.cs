/*
 * Writes the start of the file: the version line, a line of raw bytes passed through the
 * byte-array write, then a fixed comment line.
 */
namespace Siemens.Energy.Printing.PDF
{
    class PDFHeader : IPDFItem
    {
        public void BuildPDF(PDFFile pdfFile)
        {
            byte[] binaryMarker = { 0x0D, 0x0A, 0x25, 0xE2, 0xE3, 0xCF, 0xD3, 0x0D, 0x0A };
            
            pdfFile.Write(new char[] { '%' });
            pdfFile.Write("PDF-1.4");
            pdfFile.Write(binaryMarker, binaryMarker.Length);
            
            BinarySignal.BuildPDF(pdfFile);
        }

        PDFComment BinarySignal = new PDFComment("++++++++++ Siemens.Energy.Printing ++++++++++");
    }
}
