namespace Siemens.Energy.Printing.PDF
{
    using System.Collections;
	using System.Globalization;

	/// <summary>
	/// Base class of all numbered objects in a PDF file.
	/// </summary>
    internal abstract class PDFObject : IPDFObject, IPDFItem
    {
        public static int LastUsedId;
        private readonly int Id;

        public abstract void BuildPDF(PDFFile pdfFile);

        private readonly int Generation = -1;

        /// <summary>
        /// IDs come from a static counter shared by all objects. Each object is appended to
        /// ObjectList on creation, so creation order fixes both the IDs and the order
        /// PDFFile.PrintToFile writes them.
        /// </summary>
        public PDFObject()
        {
            LastUsedId++;
            Id = LastUsedId;
            Generation = 0;

            // Every object is registered so it can be written to the file
            ObjectList.Add(this);
        }

        public int ID
        {
            get { return Id; }
        }

        public int GenerationNumber
        {
            get { return Generation; }
        }

        /// <summary>
        /// en-US keeps numbers written into the file independent of the user's culture.
        /// </summary>
        internal static CultureInfo dataCulture = new CultureInfo("en-US");

        public static ArrayList ObjectList = new ArrayList();
    }
}
