/*
 * Turns a Bitmap into two things: a drawing command placed in a page's content stream, and an
 * image XObject holding the pixel data. PDFResources assigns the image number through SetID before
 * either is written. BuildPDFStream uses that number, and BuildPDF writes the pixel object only
 * for the first instance of each bitmap. Pixels are encoded as 8-bit RGB, and a color-key mask
 * hides every pixel stored as 0 0 0. That is why transparent pixels are written as black and
 * opaque black ones as 0 0 1.
 */
using System;
using System.Text;
using System.Drawing;
using System.IO;

namespace Siemens.Energy.Printing.PDF
{
    class PDF_RenderImage : PDFObject, IPDFRenderer
    {
        static string Codec = "/FlateDecode";

        /// <summary>
        /// ZlibNetAvailable always returns false, so this always sets Codec to /ASCIIHexDecode and
        /// the Flate branch below is not reached.
        /// </summary>
        static PDF_RenderImage()
        {
            //set default Codec
            if (Compression.ZLIBNETCompression.ZlibNetAvailable)
            {
                Codec = "/FlateDecode";
            }
            else
            {
                Codec = "/ASCIIHexDecode";
            }
        }


        Bitmap Bitmap = null;
        /// <summary>
        /// Integer placement in page units. The constructor truncates the float rectangle, so 10.7
        /// becomes 10.
        /// </summary>
        Rectangle Rectangle;
        /// <summary>
        /// Resource number used in the /Im name, not the PDF object ID.
        /// </summary>
        int Id;
        /// <summary>
        /// True when another instance already owns this bitmap's image object.
        /// </summary>
        bool IsReference;

        public PDF_RenderImage(Bitmap bitmap, RectangleF rectangle)
        {
            this.Rectangle = new Rectangle((int)rectangle.X, (int)rectangle.Y, (int)rectangle.Width, (int)rectangle.Height);
            this.Bitmap = bitmap;
        }

        public Bitmap InternalImage
        {
            get
            {
                return Bitmap;
            }
        }

        public void SetID(int id, bool isReference)
        {
            this.Id = id;
            this.IsReference = isReference;
        }

        public void BuildPDFStream(System.IO.BinaryWriter binWriter)
        {
            System.Text.StringBuilder stringBuffer = new System.Text.StringBuilder();
        
            // q and Q save and restore the graphics state, so the scaling below does not affect
            // later drawing.
            stringBuffer.Append("\r\n");
            stringBuffer.Append("q\r\n");
            // Images are drawn into the unit square, so the matrix [w 0 0 h x y] scales it to the
            // rectangle. Width 200 and height 100 at (50, 300) writes "200 0 0 100 50 300 cm".
            stringBuffer.Append(Rectangle.Width.ToString(dataCulture));
            stringBuffer.Append(" 0 0 ");
            stringBuffer.Append(Rectangle.Height.ToString(dataCulture));
            stringBuffer.Append(" ");
            stringBuffer.Append(Rectangle.X.ToString(dataCulture));
            stringBuffer.Append(" ");
            stringBuffer.Append(Rectangle.Y.ToString(dataCulture));
            stringBuffer.Append(" cm \r\n");
            stringBuffer.Append("/Im");
            stringBuffer.Append(Id.ToString(dataCulture));
            stringBuffer.Append(" Do\r\n");
            stringBuffer.Append("Q \r\n");
            stringBuffer.Append("\r\n");
        
            binWriter.Write(stringBuffer.ToString().ToCharArray());
        }

        /// <summary>
        /// Writes pixels row by row from the top, as three bytes or three hex pairs per pixel. It
        /// ends with the '&gt;' marker that ASCIIHexDecode reads as end of data, and this marker is
        /// added after either branch.
        /// </summary>
        private void GetEncodedData(BinaryWriter binWriter)
        {
            switch (Codec)
            {
                case "/FlateDecode":
                    using(MemoryStream rawData = new MemoryStream())
                    {
                        for(int j = 0; j < this.Bitmap.Height; j++)
                        {
                            for(int i = 0; i < this.Bitmap.Width; i++)
                            {
                                Color color = this.Bitmap.GetPixel(i,j);

                                // Fully transparent pixels become 0 0 0 so the mask hides them,
                                // and opaque black is nudged to 0 0 1 so it is not hidden too.
                                if (color.A == 0)
                                {
                                    rawData.WriteByte(0);
                                    rawData.WriteByte(0);
                                    rawData.WriteByte(0);
                                }
                                else if (color.R == 0 && color.G == 0 && color.B == 0)
                                {
                                    rawData.WriteByte(0);
                                    rawData.WriteByte(0);
                                    rawData.WriteByte(1);
                                }
                                else
                                {
                                
                                    rawData.WriteByte(color.R);
                                    rawData.WriteByte(color.G);
                                    rawData.WriteByte(color.B);
                                }
                            }
                        }
                        // Rewinds the buffer so compression reads from the first byte.
                        rawData.Position = 0;
                        if (!Compression.ZLIBNETCompression.CompressStream(rawData, binWriter.BaseStream))
                        {
                            throw new ApplicationException("ZLIBNETCompression failed.");
                        }
                    }
                    break;

                case "/ASCIIHexDecode":
                default:
                    for(int j = 0; j < this.Bitmap.Height; j++)
                    {
                        if (j>0)
                        {
                            binWriter.Write('\r');
                            binWriter.Write('\n');
                        }

                        for(int i = 0; i < this.Bitmap.Width; i++)
                        {
                            if (i>0)
                            {
                                binWriter.Write(' ');
                            }

                            // This branch ignores alpha apart from lifting non-transparent black
                            // to 0 0 1, so transparent pixels here are masked only if their RGB
                            // is already 0 0 0.
                            Color color = this.Bitmap.GetPixel(i,j);
                            if (color.A != 0 && color.R == 0 && color.G == 0 && color.B == 0)
                            {
                                color = Color.FromArgb(color.A, 0, 0, 1);
                            }
                            // Each pixel becomes six uppercase hex digits; for example, (255, 128,
                            // 0) gives "FF8000". The spaces and line breaks between pixels and
                            // rows are whitespace that the decoder skips.
                            binWriter.Write(string.Format(PDFObject.dataCulture, "{0}{1}{2}", color.R.ToString("X2",PDFObject.dataCulture), color.G.ToString("X2",PDFObject.dataCulture), color.B.ToString("X2",PDFObject.dataCulture)).ToCharArray());
                        }
                    }
                    break;
            }
        
            binWriter.Write('>');
            binWriter.Write('\r');
            binWriter.Write('\n');
        }

        public override void BuildPDF(PDFFile pdfFile)
        {
            // A referencing instance writes only a space, so no duplicate image object is produced
            // for a bitmap another instance already owns.
            if (IsReference)
                pdfFile.Write(" ");
            else
            {
                // Encoding into a memory buffer first gives the exact /Length before the
                // dictionary is written.
                using (BinaryWriter binWriter = new BinaryWriter(new MemoryStream()))
                {
                    this.GetEncodedData(binWriter);
                    int size = (int)binWriter.BaseStream.Length;

                    pdfFile.Write(ID.ToString(dataCulture));
                    pdfFile.Write(" ");
                    pdfFile.Write(GenerationNumber.ToString(dataCulture));
                    pdfFile.Write(" obj\r\n");

                    pdfFile.Write("<<\r\n");
                    pdfFile.Write("/Type /XObject\r\n");
                    pdfFile.Write("/Subtype /Image\r\n");
                    pdfFile.Write("/ColorSpace /DeviceRGB\r\n");
                    pdfFile.Write("/BitsPerComponent 8\r\n");

                    pdfFile.Write("/Length ");
                    pdfFile.Write(size.ToString(dataCulture));
                    pdfFile.Write("\r\n");

                    pdfFile.Write("/Height ");
                    pdfFile.Write(this.Bitmap.Height.ToString(dataCulture));
                    pdfFile.Write("\r\n");
            
                    pdfFile.Write("/Width ");
                    pdfFile.Write(this.Bitmap.Width.ToString(dataCulture));
                    pdfFile.Write("\r\n");

                    pdfFile.Write("/Filter ");
                    pdfFile.Write(Codec);
                    pdfFile.Write("\r\n");

                    pdfFile.Write("/Mask ");
                    // Color-key mask with one min/max pair per RGB channel, all 0, so only pixels
                    // exactly 0 0 0 are treated as transparent.
                    pdfFile.Write("[0 0 0 0 0 0]");
                    pdfFile.Write("\r\n");
                    
                    pdfFile.Write(">>\r\n");

                    pdfFile.Write("stream\r\n");

                    //write encoded data
                    binWriter.BaseStream.Seek(0, SeekOrigin.Begin);
                    
                    // The encoded bytes are copied into the file in chunks of up to 2000 bytes.
                    byte[] dataArray = new byte[2000];
                    int bytecount;

                    while ((bytecount = binWriter.BaseStream.Read(dataArray, 0, 2000)) > 0)
                    {
                        pdfFile.Write(dataArray, bytecount);
                    }

                    pdfFile.Write("endstream\r\n");
                    pdfFile.Write("endobj\r\n");
                }
            }
        }
    }
}
