/*
 * Collects the byte offset and generation number of each written object and emits the
 * cross-reference section. It writes one 20-byte entry per object after the free entry for object
 * 0.
 */
using System.Collections.Generic;
using System.Text;

namespace Siemens.Energy.Printing.PDF
{
    class PDFReferenceTable : IPDFItem
    {
        /// <summary>
        /// Keyed by byte offset, so entries come out in ascending file order, and adding the same
        /// offset twice throws. The Nth listed entry therefore stands for object N.
        /// </summary>
        System.Collections.Generic.SortedDictionary<long, int> ObjectMap = new SortedDictionary<long,int>();
        // Starts at 1 for the free entry of object 0, so the trailer's Size is one more than the
        // highest object number.
        public int NumberOfEntiresInCrossReferenceTable = 1;

        public void AddItem(long ByteOffsetOfObject, int GenerationNumber)
        {
            ObjectMap.Add(ByteOffsetOfObject, GenerationNumber);

            NumberOfEntiresInCrossReferenceTable++;
        }

        public void BuildPDF(PDFFile pdfFile)
        {
            System.Text.StringBuilder stringBuffer = new System.Text.StringBuilder();

            stringBuffer.Append("xref\r\n");
            stringBuffer.Append("0 ");
            stringBuffer.Append((ObjectMap.Count + 1).ToString(PDFObject.dataCulture));
            stringBuffer.Append("\r\n");
            stringBuffer.Append("0000000000 65535 f\r\n");

            foreach (long key in this.ObjectMap.Keys)
            {
                // Offsets are zero-padded to ten digits and generations to five, so offset 1234
                // with generation 0 gives "0000001234 00000 n".
                stringBuffer.Append(key.ToString("0000000000", PDFObject.dataCulture));
                stringBuffer.Append(" ");
                stringBuffer.Append(ObjectMap[key].ToString("00000", PDFObject.dataCulture));
                stringBuffer.Append(" n\r\n");
            }

            pdfFile.Write(stringBuffer.ToString());
        }
    }
}
