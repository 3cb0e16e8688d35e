/*
 * Holds the render items of one page and writes them as a PDF content stream object. BuildPDF has
 * each item write into a memory buffer. The buffer is zlib-compressed if the library was available
 * when the class was first used, or copied unchanged if not. It then writes the object header, a
 * dictionary whose /Length is the byte count of the final data, a /FlateDecode filter only when
 * compressed, and the data in 2000-byte chunks.
 */
namespace Siemens.Energy.Printing.PDF
{
	using System;
    using System.IO;
    using System.Collections;
	using System.Diagnostics.CodeAnalysis;
	using Siemens.Energy.Compression;

	/// <summary>
	/// The content stream of a PDF page.
	/// </summary>
    internal class PDFContents : PDFObject
    {
		/// <summary>
		/// Set once by the static constructor and shared by every page, so all content streams in a
		/// run are either compressed or not.
		/// </summary>
		static bool Compressed = false;

		static PDFContents()
		{
			Compressed = ZLIBNETCompression.ZlibNetAvailable;
		}

        /// <summary>
        /// Each entry must implement IPDFRenderer, or the foreach cast in BuildPDF throws.
        /// </summary>
        public ArrayList ItemList = new ArrayList();

        public PDFContents()
            : base()
        {
            // Nothing
        }

        /// <summary>
        /// Copies from the input's current position until Read returns 0, so a stream left at its
        /// end copies nothing.
        /// </summary>
        public static void CopyStream(Stream input, Stream output)
        {
            byte[] buffer = new byte[2000];
            int len;
            while ((len = input.Read(buffer, 0, 2000)) > 0)
            {
                output.Write(buffer, 0, len);
            }
            output.Flush();
        }

		public override void BuildPDF(PDFFile pdfFile)
		{
			using (BinaryWriter textFile = new BinaryWriter(new MemoryStream()))
			{
				// Write the contents of the PDF file
				foreach (IPDFRenderer o in ItemList)
				{
					o.BuildPDFStream(textFile);
				}

				// The writer leaves the position at the end; without the rewind nothing would be
				// compressed or copied.
				textFile.BaseStream.Position = 0;

				MemoryStream compressed = new MemoryStream();

				if (Compressed)
				{
					ZLIBNETCompression.CompressStream(textFile.BaseStream, compressed);

					// These three bytes follow the compressed data and, because length is read
					// afterwards, are counted in /Length.
					compressed.WriteByte(0x3E);
					compressed.WriteByte(0x0D);
					compressed.WriteByte(0x0A);
				}
				else
				{
					CopyStream(textFile.BaseStream, compressed);
				}

                long length = compressed.Length;

                pdfFile.Write(ID.ToString(PDFObject.dataCulture));
                pdfFile.Write(" ");
                pdfFile.Write(GenerationNumber.ToString(PDFObject.dataCulture));
                pdfFile.Write(" obj\r\n");
                pdfFile.Write(" <</Type /Contents\r\n");
                pdfFile.Write("  /Length " );
                pdfFile.Write(length.ToString(PDFObject.dataCulture));
                if(Compressed)
                {
                    pdfFile.Write("  /Filter /FlateDecode\r\n");
                }
                pdfFile.Write(" >>\r\n");
                pdfFile.Write("stream\r\n");

				// Rewound because the compression or copy left the position at the end.
				compressed.Seek(0, SeekOrigin.Begin);

				byte[] buf = new byte[2000];
    			int blen;

				while ((blen = compressed.Read(buf, 0, 2000)) > 0)
				{
                    pdfFile.Write(buf, blen);
				}

				pdfFile.Write("endstream\r\n");
                pdfFile.Write("endobj\r\n");
            }
        }
    }
}
