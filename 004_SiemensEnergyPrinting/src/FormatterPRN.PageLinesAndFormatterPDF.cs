namespace Siemens.Energy.Printing
{
	using System;
	using System.Xml;
	using System.IO;
	using System.Drawing;
	using System.Windows.Forms;
	using System.Collections;
	using System.Drawing.Printing;
	using System.Collections.Generic;
	using System.Diagnostics.CodeAnalysis;
	using Siemens.Energy.Printing.PDF;
	using Siemens.Energy.Compression;

	/// <summary>
	/// Summary description for FormatterPRN.
	/// </summary>
    internal partial class FormatterPRN : DocumentContent, IFormatterToPreviewControl
    {
        /// <summary>
        /// Class to represent Text Items - overloaded to handle an ARRAY
        /// of strings... usefull for things like multi-column fields
        /// </summary>
        internal class RenderResultTextArray : RenderResultText
        {
            /// <summary>
            /// One RenderResultText per input string, kept in input order; both Print overloads
            /// draw them in that order.
            /// </summary>
            internal ArrayList ArrayOfElements = new ArrayList();

            /// <summary>
            /// The base is built with empty text, so only the child elements print. Each string's
            /// slot is an equal share of the rectangle height. An empty list adds no elements and
            /// never divides by its count.
            /// </summary>
            public RenderResultTextArray(RectangleF p_Rectangle, ArrayList p_TextArray, Font p_Font, StringAlignment p_Align, Graphics p_grfx)
                : base(p_Rectangle, "", p_Font, p_Align)
            {
                float yPos   = 0;
                int   numDup = 0;
                RectangleF TempRectangle;

                foreach (string theString in p_TextArray)
                {
                    TempRectangle = new RectangleF(p_Rectangle.X, p_Rectangle.Y + yPos, p_Rectangle.Width, p_Rectangle.Height / p_TextArray.Count);

                    RenderResultText renderResult = StaticCreateRenderResultText(TempRectangle, theString, p_Font, p_Align, p_grfx);
                    ArrayOfElements.Add(renderResult);
                    numDup++;
                    // The offset is not accumulated: it is the latest element's rendered height
                    // less 1.15, times the number placed so far. With a rendered height of 12 the
                    // offsets are 0, 10.85 and 21.7, so consecutive lines overlap slightly.
                    yPos = (renderResult.Rectangle.Height - 1.15f) * numDup;
                }
            }

            public override void Print(Graphics grfx)
            {
                foreach (RenderResultText renderTextArray in ArrayOfElements)
                {
                    renderTextArray.Print(grfx);
                }
            }

            public override void Print(PDFFile file)
            {
                foreach (RenderResultText renderTextArray in ArrayOfElements)
                {
                    renderTextArray.Print(file);
                }
            }
        }


        /// <summary>
        /// Two-dimensional array representing pages by index into the first
        /// dimension and the lines on the page by index into the second
        /// dimension.
        /// </summary>
        internal class PageLineArray
        {
            /// <summary>
            /// Array of arrays of RenderResults
            /// </summary>
            protected ArrayList m_theArrayList = new ArrayList();

            /// <summary>
            /// Array of arrays of RenderResults - used to keep track of the pages that have been split horizontally
            /// </summary>
            protected List<int> m_HorizontalSplitPage = new List<int>();

            /// <summary>
            /// This is filled out in FillOrientation calls; you can just iterate through this if you don't care
            /// about the pages that are orientation changes.
            /// </summary>
            [SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields", Justification = "DO NOT FIX - TOO MANY LOCATIONS BEING USED")]
            public ArrayList OrientationArray = new ArrayList();

            /// <summary>
            /// Writes one PageNumber_N element per page. N is formatted with
            /// FormatterHelper.dataCulture so the name does not depend on the user's culture. Null
            /// or empty pages give an empty element.
            /// </summary>
            internal void Dump(XmlTextWriter file)
            {
                file.WriteStartElement("PageLineArray");
                for (int pageNumber = 0; pageNumber < m_theArrayList.Count; pageNumber++)
                {
                    file.WriteStartElement("PageNumber_" + pageNumber.ToString(FormatterHelper.dataCulture));
                    ArrayList page = (ArrayList)m_theArrayList[pageNumber];

                    if (page != null && page.Count > 0)
                    {
                        foreach (RenderResult item in page)
                        {
                            item.Dump(file);
                        }
                    }
                    file.WriteEndElement();
                }
                file.WriteEndElement();
            }

            /// <summary>
            /// Default constructor.
            /// </summary>
            public PageLineArray() : base()
            {
            }

            #region Methods

            /// <summary>
            /// Resets the PageLineArray - this clears any arrays that have been generated - and allows you
            /// to start from scratch.
            /// </summary>
            public void Clear()
            {
                // All three lists are cleared together, so m_HorizontalSplitPage stays
                // index-aligned with m_theArrayList.
                m_theArrayList.Clear();
                m_HorizontalSplitPage.Clear();
                OrientationArray.Clear();
            }

            /// <summary>Returns the number of pages in the PageLineArray</summary>
            public int PageCount
            {
                get { return m_theArrayList.Count; }
            }

            /// <summary>
            /// Fills out the OrientationArray - the PageSettingsLandscape should be false for LastResort
            /// implementations - since you want to keep everything portrait.
            /// </summary>
            /// <param name="p_PageSettingsLandscape">Represents whether the orientation is assumed to be landscape or not - this is a LastResort.</param>
            /// <param name="p_PageSettingsPaperSize">Represents the PaperSize being used.</param>
			/// <param name="scalingFactor">The amount by which to scale the current parameters so the hard coded width/height ratio of each page is acheived.</param>
            public void FillOrientation(bool p_PageSettingsLandscape, PaperSize p_PageSettingsPaperSize, float scalingFactor)
            {
                // Page 0 always takes the orientation from p_PageSettingsLandscape, and the scan
                // starts at page 1. OrientationArray ends with exactly one entry per page,
                // including null or empty ones.
                Orientation currentOrientation = Orientation.Portrait;
                if (p_PageSettingsLandscape)
                {
                    currentOrientation = Orientation.Landscape;
                }

                OrientationArray.Clear();
                OrientationArray.Add(currentOrientation);

                // Lets start with the next page looking for changes...
                for (int i = 1; i < m_theArrayList.Count; ++i)
                {
                    ArrayList page = (ArrayList) m_theArrayList[i];

                    if (page != null && page.Count > 0)
                    {
                        RenderResult r = page[0] as RenderResult;

                        // The exact type is compared, so a subclass of
                        // RenderResultOrientationChange is not taken as a marker and gets another
                        // one inserted in front of it. A marker changes the orientation for its
                        // page and every page after it.
                        if (r != null && r.GetType() == typeof(RenderResultOrientationChange))
                        {
                            RenderResultOrientationChange roc = (RenderResultOrientationChange) r;
                            currentOrientation = roc.NextOrientation;
                        }
                        else
                        {
                            // We insert a change here...
                            page.Insert(0, new RenderResultOrientationChange(currentOrientation, p_PageSettingsLandscape, p_PageSettingsPaperSize, scalingFactor));
                        }
                    }

                    OrientationArray.Add(currentOrientation);
                }
            }

            /// <summary>
            /// Indexer - index represents the page number, and the element represents the RenderResults
            /// </summary>
            public ArrayList this[int index]
            {
                get
                {
					// Out of range throws IndexOutOfRangeException. A stored entry that is not an
					// ArrayList comes back as null.
					if (index < 0 || index >= PageCount)
						throw new IndexOutOfRangeException();

                    return m_theArrayList[index] as ArrayList;
                }
            }

            /// <summary>
            /// Gets the first RenderResult item on the page with the given pageNumber
            /// </summary>
            ///
            public object GetFirstObjectOnPage(int pageNumber)
            {
                // There is no bounds check here, so a bad pageNumber throws from ArrayList. An
                // empty page yields null.
                ArrayList renderResults = m_theArrayList[pageNumber] as ArrayList;

                if (renderResults.Count > 0)
                {
                    return renderResults[0];
                }
                else
                    return null;
            }

            /// <summary>
            /// Gets the last RenderResult item on the page with the given pageNumber
            /// </summary>
            ///
            public object GetLastObjectOnPage(int pageNumber)
            {
                ArrayList renderResults = m_theArrayList[pageNumber] as ArrayList;

                if (renderResults.Count > 0)
                {
                    return renderResults[renderResults.Count - 1];
                }
                else
                    return null;
            }

            /// <summary>
            /// Returns the page number that the given item belongs to
            /// </summary>
            ///
            public int GetPageNumber(RenderResult item)
            {
                // Searching from the last to the first, hoping that
                // our item is closer to the end of the document.
                for (int pageNumber = m_theArrayList.Count - 1; pageNumber > 0; pageNumber--)
                {
                    ArrayList renderResults = m_theArrayList[pageNumber] as ArrayList;
                    for (int i = renderResults.Count - 1; i >= 0; i--)
                    {
                        if (renderResults[i] == item)
                        {
                            return pageNumber;
                        }
                    }
                }

                return -1;
            }

            /// <summary>
            /// Method removes all items after the page with the given pageNumber
            /// </summary>
            ///
            public void RemoveAllAfterPage(int pageNumber)
            {
                // Page pageNumber itself is removed too, so pages 0 to pageNumber-1 remain. With 5
                // pages and pageNumber 3, pages 3 and 4 go. Both lists are trimmed by the same
                // range to stay aligned. A pageNumber equal to PageCount removes nothing.
                int count = m_theArrayList.Count - pageNumber;
                m_theArrayList.RemoveRange(pageNumber, count);
                m_HorizontalSplitPage.RemoveRange(pageNumber, count);
            }

            /// <summary>
            /// Method removes all items after the given object
            /// </summary>
            ///
            public void RemoveAllAfterObject(object item)
            {
                // We are only going to search the last page, because we are only using this method
                // when we know that the item is on the last page, because we just finished appending
                // things to the documents.
                ArrayList renderResults = m_theArrayList[m_theArrayList.Count - 1] as ArrayList;

                // Matches by reference and cuts from the match to the end of the last page. If the
                // item occurs more than once, the cut ends up at its earliest occurrence. If it is
                // absent, nothing changes.
                for (int i = renderResults.Count - 1; i >= 0; i--)
                {
                    if (renderResults[i] == item)
                    {
                        renderResults.RemoveRange(i, renderResults.Count - i);
                    }
                }
            }

            /// <summary>
            /// Appends the given renderResult to the pageNumber list if it exists, if not, creates it.
            /// </summary>
            ///
            public void Append(int pageNumber, RenderResult renderResult)
            {
                // We build first...
                while (!(PageCount > pageNumber))
                {
                    // Missing pages, including any between the current count and pageNumber, are
                    // created empty as vertical pages.
                    NewVerticalPage();
                }

                this[pageNumber].Add(renderResult);
            }

            /// <summary>
            /// Creates a new page in the PageLineArray and returns the page number.
            /// </summary>
            ///
            public int NewVerticalPage()
            {
                m_theArrayList.Add(new ArrayList());
                // Split index 0 marks a page that starts a vertical run rather than continuing a
                // horizontal split.
                m_HorizontalSplitPage.Add(0);
                return PageCount - 1;
            }

            /// <summary>
            /// Creates a new page in the PageLineArray, if the page split is repeated and expected to be empty is is reused,
            /// if neccessary is also creates new vertiacl page and returns the page number.
            /// </summary>
            ///
            public int NewHorizontalPage(int currentPageNumber)
            {
                // The next page is reused only if its split index is exactly one more than the
                // current page's, meaning it continues an earlier split. Otherwise a page is
                // appended with one more than the last page's index, which need not be the current
                // page's. Example: with indices [0,1], current page 0 returns 1, and current page
                // 1 appends a page with index 2.
                if (currentPageNumber < PageCount - 1)
                {
                    //if we already horizontally split the page, just continue on the next one
                    if (m_HorizontalSplitPage[currentPageNumber] + 1 == m_HorizontalSplitPage[currentPageNumber + 1])
                    {
                        return currentPageNumber + 1;
                    }
                }
                m_theArrayList.Add(new ArrayList());
                // Needs at least one page; on an empty array this lookup throws.
                m_HorizontalSplitPage.Add(m_HorizontalSplitPage[m_HorizontalSplitPage.Count - 1] + 1);
                return PageCount - 1;
            }

            #endregion

            #region Properties

            /// <summary>
            /// Horizontal split page array attribute.
            ///
            /// Used to detect the number of formatted pages after horizontal splitting.
            /// </summary>
            ///
            public List<int> HorizontalSplitPage
            {
                // Returns the live list, so changes made by callers also affect its alignment with
                // the pages.
                get { return m_HorizontalSplitPage; }
            }

            #endregion
        }

        /// <summary>
        /// Interface used to render PDF objects
        /// </summary>
        internal interface IRenderResultPDF
        {
            /// <summary>
            /// PrintToFile casts every item on pages 1 and later to this interface. An item that
            /// does not implement it throws InvalidCastException there.
            /// </summary>
            void Print(IRenderToPDF iRenderToPDF);
        }
    }

    /// <summary>
    /// Summary description for FormatterPDF.
    /// </summary>
    internal class FormatterPDF : FormatterPRN, IFormatterToFile
    {
        protected Bitmap bitmap;
        protected int m_ImageWidthInFile = 1000;

        /// <summary>
        /// Constructor will call the FormatterPRN();
        /// </summary>
        public FormatterPDF() : base()
        {
        }

        /// <summary>
        /// Gets the description of the IFormattable interface.
        /// </summary>
        public string Text
        {
            get
            {
                return GetResourceString("FormatterPDF");
            }
        }

        /// <summary>
        /// Gets the name of the IFormattable interface.
        /// </summary>
        public string Name
        {
            get
            {
                return "PDF file";
            }
        }

        /// <summary>
        /// Gets the file extension for the IFormattable interface.
        /// </summary>
        public string FileExtension
        {
            get
            {
                return ".pdf";
            }
        }

        /// <summary>
        /// Shows a preview of the PDF file in a modal dialog with a ViewerControl.
        /// </summary>
        /// <param name="documentData">The data to print.</param>
        /// <param name="owner">Owning window to the dialog.</param>
        public override void Preview(IDocument documentData, IWin32Window owner)
        {
			// Reading IsPlotter queries the default printer. With none installed it throws
			// InvalidPrinterException, and the preview falls back to the HTML formatter.
			try
			{
				PrinterSettings = new PrinterSettings();
				// Note that it does in fact test Is Plotter...
				if (PrinterSettings.IsPlotter)
				{
				}
                base.Preview(documentData, owner);
			}
			catch (InvalidPrinterException)
			{
                FormatterHTM htmFormatter = new FormatterHTM();
                htmFormatter.Preview(documentData, owner);
			}
        }

        public void PrintToFile(string fileName, IDocument documentData)
        {
            Reset();
            // Any dot in the whole path counts, so a dotted folder name with a dotless file name
            // gets no .pdf appended.
            if (fileName.LastIndexOf('.') < 0)
            {
                fileName += ".pdf";
            }

            this.Document = documentData as Document;

			Graphics grfx = null;

			try
			{
				PrinterSettings = new PrinterSettings();
				// Note that it does in fact test Is Plotter...
				if (PrinterSettings.IsPlotter)
				{
				}

				if (PrinterSettings == null)
				{
					PageSettings = new PageSettings();
				}
				// Layout is measured on the printer's graphics so text metrics match the printer.
				grfx = PrinterSettings.CreateMeasurementGraphics();
			}
			// Mono has no CreateMeasurementGraphics (NotImplementedException): measured as without a printer.
			catch (Exception e) when (e is InvalidPrinterException || e is NotImplementedException) // we don't have a default printer installed
			{
				//page setup
				// Margins are in 100 franctions of inch.
				m_PageSettingsMargins = new Margins(50, 50, 50, 50);

				m_PageSettingsPaperSize = new PaperSize();
				m_PageSettingsPaperSize.Height = 1069;
				m_PageSettingsPaperSize.Width = 827;

				bitmap = new Bitmap(m_PageSettingsPaperSize.Width, m_PageSettingsPaperSize.Height);
				grfx = Graphics.FromImage(bitmap);
			}

            // Printable area is the paper minus the margins. In the fallback case that is 50,50
            // with a size of 727 x 969.
            RectangleF TempRectangle = new RectangleF((float)(PageSettingsMargins.Left),
                (float)(PageSettingsMargins.Top),
                (float)(PageSettingsPaperSize.Width - PageSettingsMargins.Right - PageSettingsMargins.Left),
                (float)(PageSettingsPaperSize.Height - PageSettingsMargins.Bottom - PageSettingsMargins.Top));

            RenderDocument(grfx, TempRectangle, PageSettingsLandscape);
            if (grfx != null)
                grfx.Dispose();

			// The PrintManager folder under the user's temp path is emptied and recreated on every
			// call. DirectoryInfo.Delete here is not recursive, so a subfolder in it makes this
			// throw.
			string path = Path.GetTempPath();
			string folderName = "PrintManager";
			string newPath = Path.Combine(path, folderName);

			DirectoryInfo temp = new DirectoryInfo(newPath);

			if (temp.Exists)
			{
				foreach (FileInfo fileInfo in temp.GetFiles())
				{
					FileInfo f = fileInfo;

					if (f.Exists)
						f.Delete();
				}
				temp.Delete();
			}
			temp.Create();

            List<string> Filenames = new List<string>();

            // Page 0 is not written. Each later page is rendered on its own and saved as
            // tempFileN.pdf, where N is the page index: tempFile1.pdf, tempFile2.pdf and so on.
            for (int i = 1; i < m_PageLines.PageCount; ++i)
            {
                RenderToPDF2 renderToPDF = new RenderToPDF2(PageSettingsPaperSize);

                renderToPDF.AddPage();

                ArrayList page = m_PageLines[i];

                foreach (IRenderResultPDF r in page)
                {
                    r.Print(renderToPDF);
                }
                string seperator = ".";
				int separatorIndex = fileName.LastIndexOf(seperator);

				string tempPath = null;
				if (separatorIndex != -1)
				{
					tempPath = i.ToString();
					string tempfname = Path.Combine(newPath, "tempFile" + tempPath + ".pdf");
					renderToPDF.Save(tempfname);
					Filenames.Add(tempfname);
					// Keeps the message loop running between pages, so UI events can run during
					// export.
					Application.DoEvents();
				}
				else
				{
					renderToPDF.Save(fileName);
					Filenames.Add(fileName);
					Application.DoEvents();
				}

                if(renderToPDF!=null) renderToPDF.Dispose();
            }

			//Merging of PDFs
			PdfSharp.Pdf.PdfDocument outputDocument = new PdfSharp.Pdf.PdfDocument();
			foreach (string file in Filenames)
			{
				PdfSharp.Pdf.PdfDocument inputDocument;
				string filename = file;
				int i = 0;
				{
					inputDocument = PdfSharp.Pdf.IO.PdfReader.Open(filename, PdfSharp.Pdf.IO.PdfDocumentOpenMode.Import);
					for (i = 0; i < inputDocument.Pages.Count; i++)
					{
						PdfSharp.Pdf.PdfPage page = inputDocument.Pages[i];
						page = outputDocument.AddPage(page);
					}
				}
			}
			// The merged result overwrites fileName.
			outputDocument.Save(fileName);


			foreach (FileInfo fileInfo in temp.GetFiles())
			{
				FileInfo f = fileInfo;

				if (f.Exists)
					f.Delete();
			}
			if (temp.Exists)
				temp.Delete();
        }

        /// <summary>Use the image width given to increase resolution...</summary>
        public int ImageWidthInFile
        {
            get
            {
                return m_ImageWidthInFile;
            }
            set
            {
                m_ImageWidthInFile = value;
            }
        }
    }
}
