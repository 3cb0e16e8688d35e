/*
 * Builds a PDF document in memory and writes it to disk. The constructor creates the info, proc
 * set, catalog and pages objects, one shared resources object, and a first page with empty
 * contents, and it ties the trailer to the info and catalog. The Add overloads append render
 * objects to the current page's contents, and NewPage makes a new page the target of later Adds.
 * PrintToFile writes the header, then every object in the static PDFObject.ObjectList, recording
 * each object's start offset, then the cross-reference table and the trailer. The Write methods
 * can only be used during PrintToFile, because binWriter exists only then.
 */
namespace Siemens.Energy.Printing.PDF
{
    using System;
    using System.IO;
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// A very simple class to allow the construction of a PDF file.
    /// </summary>
    internal class PDFFile
    {
        /// <summary>
        /// Built from Info and DocumentCatalog; PrintToFile fills in its cross-reference offset and
        /// entry count before it is written.
        /// </summary>
        private PDFTrailer Trailer;
        /// <summary>
        /// One resources object is shared by every page, so an image added on any page is listed
        /// for all of them.
        /// </summary>
        public PDFResources Resources;
        private PDFPage m_currentPage;

        [SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", MessageId = "5#", Justification = "Called Functions require 'out' long byte"),
        SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "No other actions available"),
        SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "Called Functions decouple binWriter")]
        public PDFPage currentPage
        {
            get { return m_currentPage; }
        }

        /// <summary>
        /// Assigned only inside PrintToFile's using block and reset to null afterwards.
        /// </summary>
        private BinaryWriter binWriter;
        private PDFHeader Header = null;
        private PDFReferenceTable ReferenceTable = null;
        private PDFInfo Info = null;
        private PDFDocumentCatalog DocumentCatalog = null;
        private PDFProcSet ProcSet = null;

        public PDFFile(System.Drawing.Size size)
        {
            // Build the dictionary on construction
            Info = new PDFInfo();
            ProcSet = new PDFProcSet();
            DocumentCatalog = new PDFDocumentCatalog();
            DocumentCatalog.Pages = new PDFPages();

            Resources = new PDFResources(ProcSet);

            // The first page exists as soon as the file is constructed, so Adds made before any
            // NewPage go to it.
            m_currentPage = new PDFPage(DocumentCatalog.Pages, size);

            // Link the resources here...
            currentPage.Resources = Resources;

            // Add page to page list
            DocumentCatalog.Pages.AddPage(currentPage);

            // Build the page content
            currentPage.Contents = new PDFContents();

            // Append the header
            Header = new PDFHeader();

            // Create the reference table
            ReferenceTable = new PDFReferenceTable();

            // Fix the trailer params
            Trailer = new PDFTrailer(Info, DocumentCatalog);
        }

        /// <summary>
        /// The size of the current page, which after NewPage is the newest page, not the first one.
        /// </summary>
        public System.Drawing.Size PageSize
        {
            get
            {
                return currentPage.Size;
            }
        }

        /// <summary>
        /// Affects only the current page; pages created later take the size passed to NewPage.
        /// </summary>
        public void SetPageOrientation(bool landscape)
        {
            currentPage.SetPageOrientation(landscape);
        }

        /// <summary>
        /// The same steps as the first page in the constructor, so every page shares Resources and
        /// gets its own contents object.
        /// </summary>
        public void NewPage(System.Drawing.Size size)
        {
            m_currentPage = new PDFPage(DocumentCatalog.Pages, size);

            // Link the resources here...
            currentPage.Resources = Resources;

            // Add page to page list
            DocumentCatalog.Pages.AddPage(currentPage);

            // Build the page content
            currentPage.Contents = new PDFContents();
        }

        /// <summary>
        /// Box, line and text objects go only into the current page's contents; BuildPDF on
        /// PDFContents later has each one write its own operators.
        /// </summary>
        public void Add(PDF_RenderBox PFD_RenderObject)
        {
            currentPage.Contents.ItemList.Add(PFD_RenderObject);
        }

        public void Add(PDF_RenderLine PFD_RenderObject)
        {
            currentPage.Contents.ItemList.Add(PFD_RenderObject);
        }

        public void Add(PDF_RenderText PFD_RenderObject)
        {
            currentPage.Contents.ItemList.Add(PFD_RenderObject);
        }

        /// <summary>
        /// Images are also registered with the shared resources, which the contents stream alone
        /// does not do.
        /// </summary>
        public void Add(PDF_RenderImage PFD_RenderObject)
        {
            // Appened it to the resource list
            Resources.AddImage(PFD_RenderObject);
            currentPage.Contents.ItemList.Add(PFD_RenderObject);
        }

        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "exception thrown if file is missing"),
        SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "exception thrown if file is missing"),
        SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "exception thrown if file is missing")]
        public void PrintToFile(string fileName)
        {
            // The extension is added only when the whole path has no dot; for example, a path
            // whose folder name contains a dot gets no .pdf appended.
            if (fileName.LastIndexOf('.') < 0)
            {
                fileName += ".pdf";
            }

            // FileMode.Create overwrites an existing file, and the using block closes the file
            // even when building an object throws.
            using (binWriter = new BinaryWriter(File.Open(fileName, FileMode.Create)))
            {
                // Specify the header section
                Header.BuildPDF(this);

                // Add each object
                foreach (IPDFObject o in PDFObject.ObjectList)
                {
                    // Add to the reference table
                    ReferenceTable.AddItem(binWriter.BaseStream.Length, o.GenerationNumber);

                    // Objects are written in creation order, because ObjectList is a static list
                    // that every PDFObject constructor appends to.
                    o.BuildPDF(this);
                }

                // Now set up the cross reference part of the trailer
                // Write the absolute location of the reference section
                Trailer.ByteOffsetOfLastCrossReferenceSection = binWriter.BaseStream.Length;

                // Write the number of entries in the cross reference table
                Trailer.NumberOfEntiresInCrossReferenceTable = ReferenceTable.NumberOfEntiresInCrossReferenceTable;

                // Now write the actual reference table
                ReferenceTable.BuildPDF(this);

                // Now the trailer
                Trailer.BuildPDF(this);
            }

            // Clears the field so no later Write goes to the closed writer.
            binWriter = null;
        }

        [SuppressMessage("Microsoft.Interoperability", "CA1404:CallGetLastErrorImmediatelyAfterPInvoke", Justification = "System.Text.Char[] all inline"),
        SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", MessageId = "binWriter", Justification = "Called Functions decouple binWriter")]
        public void Write(string value)
        {
            // BinaryWriter encodes the characters with its encoding (UTF-8 by default), so a
            // character outside ASCII takes more than one byte.
            binWriter.Write(value.ToCharArray());
        }
        [SuppressMessage("Microsoft.Interoperability", "CA1404:CallGetLastErrorImmediatelyAfterPInvoke", Justification = "System.Text.Char[] all inline"),
        SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", MessageId = "binWriter", Justification = "Called Functions decouple binWriter")]
        public void Write(char[] values)
        {
            binWriter.Write(values);
        }

        [SuppressMessage("Microsoft.Interoperability", "CA1404:CallGetLastErrorImmediatelyAfterPInvoke", Justification = "System.Text.Char[] all inline"),
        SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", MessageId = "binWriter", Justification = "Called Functions decouple binWriter")]
        public void Write(byte[] values, int lenght)
        {
            // Writes only the first lenght bytes of values, which lets callers pass a partly
            // filled reused buffer.
            binWriter.Write(values, 0, lenght);
        }
    }
}
