/*
 * Builds a page's resource dictionary: a reference to the shared procedure set, four font objects
 * created up front, and the image XObjects registered through AddImage. PDF_RenderText and
 * PDF_RenderImage use the /F and /Im names assigned here in their content streams. The order of
 * Fontlist and Imagelist therefore fixes which name points to which object.
 */
using System;
using System.Text;

namespace Siemens.Energy.Printing.PDF
{
    class PDFResources : PDFObject
    {
        PDFProcSet ProcSet = null;

        System.Collections.ArrayList Fontlist = new System.Collections.ArrayList();

        /// <summary>
        /// Maps each Bitmap instance to its 1-based image number, so a bitmap drawn several times
        /// is written only once.
        /// </summary>
        System.Collections.Hashtable ImageMap = new System.Collections.Hashtable();

        System.Collections.ArrayList Imagelist = new System.Collections.ArrayList();



        /// <summary>
        /// This order gives /F1 regular, /F2 bold, /F3 italic and /F4 bold italic. A font ID passed
        /// to PDF_RenderText must be one of these numbers.
        /// </summary>
        public PDFResources(PDFProcSet procSet)
        {
            Fontlist.Add(new PDFFont(false, false));
            Fontlist.Add(new PDFFont(true, false));
            Fontlist.Add(new PDFFont(false, true));
            Fontlist.Add(new PDFFont(true, true));
      
            ProcSet = procSet;
        }

        /// <summary>
        /// The first PDF_RenderImage seen for a bitmap becomes the owner and gets number
        /// Imagelist.Count + 1. Later ones for the same bitmap reuse that number and are marked as
        /// references, so their BuildPDF writes no image object. For example, bitmaps A, B, A give
        /// /Im1, /Im2, /Im1, and only the first two go into Imagelist.
        /// </summary>
        public void AddImage(PDF_RenderImage image)
        {
            if (ImageMap.ContainsKey(image.InternalImage))
            {
                int ImageID1 = (int)ImageMap[image.InternalImage];
                image.SetID(ImageID1,true);
            }
            else
            {
                int ImageID2 = Imagelist.Count + 1;

                Imagelist.Add(image);

                ImageMap.Add(image.InternalImage,ImageID2);

                image.SetID(ImageID2, false);
            }
        }

        public override void BuildPDF(PDFFile pdfFile)
        {
            System.Text.StringBuilder stringBuffer = new System.Text.StringBuilder();
            
            stringBuffer.Append(ID.ToString(dataCulture));
            stringBuffer.Append(" ");
            stringBuffer.Append(GenerationNumber.ToString(dataCulture));
            stringBuffer.Append(" obj\r\n");
            stringBuffer.Append("<<");
            stringBuffer.Append("/Type /Resources\r\n");

            stringBuffer.Append("    /ProcSet ");
            stringBuffer.Append(ProcSet.ID.ToString(dataCulture));
            stringBuffer.Append(" ");
            stringBuffer.Append(ProcSet.GenerationNumber.ToString(dataCulture));
            stringBuffer.Append(" R\r\n");


            
            // Fontlist holds the four entries from the constructor and nothing removes them, so
            // this block is always written.
            if (Fontlist.Count > 0)
            {
                stringBuffer.Append("    /Font <<\r\n");
        
                for(int i = 0; i < Fontlist.Count; i++)
                {
                    PDFFont Font = Fontlist[i] as PDFFont;
            
                    stringBuffer.Append("                /F");
                    stringBuffer.Append((i+1).ToString(dataCulture));
                    stringBuffer.Append(" ");
                    stringBuffer.Append(Font.ID.ToString(dataCulture));
                    stringBuffer.Append(" ");
                    stringBuffer.Append(Font.GenerationNumber.ToString(dataCulture));
                    stringBuffer.Append(" R \r\n");
                }

                stringBuffer.Append("             >>\r\n");
            }

            
            // The /XObject dictionary appears only when at least one distinct image was added.
            if (Imagelist.Count > 0)
            {
                stringBuffer.Append("    /XObject <<\r\n");
        
                for(int i = 0; i < Imagelist.Count; i++)
                {
                    PDF_RenderImage Image = Imagelist[i] as PDF_RenderImage;
            
                    stringBuffer.Append("                /Im");
                    stringBuffer.Append((i+1).ToString(dataCulture));
                    stringBuffer.Append(" ");
                    stringBuffer.Append(Image.ID.ToString(dataCulture));
                    stringBuffer.Append(" ");
                    stringBuffer.Append(Image.GenerationNumber.ToString(dataCulture));
                    stringBuffer.Append(" R \r\n");
                }

                stringBuffer.Append("             >>\r\n");
            }


            //end of resource
            stringBuffer.Append(" >>\r\n");

            //end of object
            stringBuffer.Append("endobj\r\n");

            pdfFile.Write(stringBuffer.ToString());
        }
    }
}
