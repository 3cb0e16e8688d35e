/*
 * Lays out a document into per-page lists of placed results and replays those lists to a printer,
 * a dump controller or a PDF target. Print checks page settings, stores the scaling factor and
 * calls DoPrint. DoPrint runs the PrintDocument twice: first through a preview controller with
 * CalculatePage, which lays everything out in one call, then with PrintPage, either to a dump
 * controller or to the printer after a page-range dialog. PrintPage draws the stored results of
 * one page and advances the shared m_pageNumber counter. RenderTree places tree nodes and their
 * connector lines, and the nested RenderResult classes hold each placed rectangle and know how to
 * draw it to GDI+, an IRenderToPDF or a PDFFile.
 */
using System;

namespace Siemens.Energy.Printing
{
    /// <summary>
    /// An FormatterPRN object is used to 'render' a document.
    /// The formatter does the following.
    /// 
    /// - it processes DataType* objects
    /// - creates styled GDI objects to pints on a graphic objects.
    /// - maintains the state of the current position for all kinds of published blocks (DataType*.
    /// </summary>
    internal partial class FormatterPRN : DocumentContent, IFormatterToPreviewControl
    {
        #region static members
        /// <summary>
        /// Threshold for the too-many-pages question, starting at -1; DoPrint asks only when
        /// PrintWarningPageCount is zero or more and the chosen range reaches it.
        /// </summary>
        private static int m_PrintWarningPageCount = -1;
        /// <summary>
        /// Static defaults shared by every formatter instance for header and footer font, size,
        /// style and line widths.
        /// </summary>
        private static string m_FontFamily = "Arial";
        private static float m_FontSizeHeaderFooter = 10f;
        private static int m_HeaderLineWidth = 3;
        private static int m_FooterLineWidth = 3;
        private static System.Drawing.FontStyle m_FontStyleHeaderFooter = System.Drawing.FontStyle.Regular;
        #endregion
        #region private(!) members
        /// <summary>
        /// Fixed en-US culture for formatting numbers, so written values do not change with the
        /// machine's regional settings.
        /// </summary>
        protected static System.Globalization.CultureInfo dataCulture = new System.Globalization.CultureInfo("en-US");
        #endregion

        /// <summary>
        /// Returns the result objects for the given DataTypeTreeNode recursively
        /// </summary>
        /// <param name="rootNode"></param>
        /// <returns></returns>
        private RenderResultTreeNode RenderTree(
            ref Siemens.Energy.Printing.EventInteger pageNumber,
            ref Siemens.Energy.Printing.FormatterPRN.PageLineArray pageLines,
            System.Drawing.Graphics p_grfx,
            System.Drawing.RectangleF p_Margins,
            ref System.Drawing.PointF p_Position,
            System.Drawing.Font p_Font,
            DataTypeTreeNode rootNode,
            bool disallowMoveToNextPage)
        {
            // The result starts at the current position and page; its PageNumber is later compared
            // with pageNumber to detect that text or image were pushed onto a new page.
            RenderResultTreeNode resultNode = new RenderResultTreeNode(p_Position, pageNumber.ToInt());

            // The expand-box cell is one character cell, the measured size of "Q" in the node
            // font, placed at the current position; it is also the indent width for children.
            System.Drawing.RectangleF box = new System.Drawing.RectangleF(p_Position, p_grfx.MeasureString("Q", p_Font));

            // An image makes the text start further right by its width, and a taller image makes
            // the box as tall, so the connector lines are centred on the image row.
            int imageWidth = 0;
            if (rootNode.Image != null)
            {
                imageWidth = rootNode.Image.Width;
                if (rootNode.Image.Height > box.Height)
                {
                    box.Height = rootNode.Image.Height;
                }
            }
            // childPoint is where the image goes, just right of the box; oldChildPoint is where
            // the text goes, after box and image. Example: X 10, box width 8, image width 16 gives
            // image at 18 and text at 34.
            System.Drawing.PointF childPoint = new System.Drawing.PointF(p_Position.X + box.Width, p_Position.Y);
            System.Drawing.PointF oldChildPoint = new System.Drawing.PointF(p_Position.X + box.Width + imageWidth, p_Position.Y);

            //
            resultNode.TextElement = RenderText(ref pageNumber, ref pageLines, p_grfx, p_Margins, ref oldChildPoint, rootNode.Text, p_Font, System.Drawing.StringAlignment.Near);
            //
            if (resultNode.PageNumber != pageNumber.ToInt())
            {
                //the text element has been to a new page
                resultNode.PageNumber = pageNumber.ToInt();
                //move other elements to given position
                box.Y = resultNode.TextElement.Rectangle.Y;
                // With box.Y above, this puts the expand box, lines and image at the top of the
                // text that RenderText moved to the new page, so the whole node stays together.
                childPoint.Y = resultNode.TextElement.Rectangle.Y;
            }

            // Horizontal connector runs from the box centre to its right edge at mid-height; a
            // parent's vertical line is later stretched down to this line's Y.
            if (m_DrawTreeWithLines)
            {
                //horizontal line behind expand box
                resultNode.HorizontalLine = RenderFreeLine(ref pageNumber, ref pageLines,
                    new System.Drawing.PointF(box.Left + box.Width / 2, box.Top + box.Height / 2),
                    new System.Drawing.PointF(box.Left + box.Width, box.Top + box.Height / 2),
                    new System.Drawing.Pen(System.Drawing.Color.DarkGray, 1));
            }

            // Only nodes with children get an expand box, whether expanded or collapsed.
            if (rootNode.Children.Count > 0)
            {
                //expand box
                if (rootNode.Expanded)
                {
                    // Short stub at the centre of the children's box column, one box width to the
                    // right, starting under the box; the child loop below stretches it to each
                    // child's horizontal line.
                    if (m_DrawTreeWithLines)
                    {
                        //vertical line below expand box
                        resultNode.VerticalLine = RenderFreeLine(ref pageNumber, ref pageLines,
                            new System.Drawing.PointF(box.X + box.Width + box.Width / 2, box.Bottom),
                            new System.Drawing.PointF(box.X + box.Width + box.Width / 2, box.Bottom + box.Height / 2),
                            new System.Drawing.Pen(System.Drawing.Color.DarkGray, 1));
                    }
                }
                // Wenn Treenode ist, dann soll auf dem Knotenpunkt immer ein Expand-Zeichen sein!
                // So kann auch alles eingeklappt werden.
                resultNode.ExpandBox = RenderExpandBox(ref pageNumber, ref pageLines, box, rootNode.Expanded);
            }

            //
            if (rootNode.Image != null)
            {
                // The image area is the margin rectangle with its left edge moved to childPoint.X,
                // so RenderImage places the image just right of the box.
                System.Drawing.RectangleF area = new System.Drawing.RectangleF(p_Margins.Location, p_Margins.Size);
                area.X = childPoint.X;
                // RenderImage advances childPoint through the ref and may move to the next page
                // unless disallowMoveToNextPage is set; a page change shows as pageNumber no
                // longer matching resultNode.PageNumber.
                resultNode.Image = RenderImage(
                    ref pageNumber,
                    ref pageLines,
                    p_grfx,
                    area,
                    ref childPoint,
                    rootNode.Image,
                    Zoom.ClipOnPage,
                    HorizontalAlignment.Left,
                    disallowMoveToNextPage,
                    null);
                //
                if (resultNode.PageNumber != pageNumber.ToInt())
                {
                    //the image element has been to a new page
                    //(childPoint) hints to the same position as Image.Rectangle.Y 
                    oldChildPoint.Y = childPoint.Y;
                    //
                    if (resultNode.ExpandBox != null)
                    {
                        //remove expand box from last page ...
                        pageLines[resultNode.PageNumber].Remove(resultNode.ExpandBox);
                        //... and insert expand box at the end
                        pageLines[pageNumber.ToInt()].Insert(0, resultNode.ExpandBox);
                        //move the expand box with the image
                        resultNode.ExpandBox.Offset(0, -(resultNode.Rectangle.Top - resultNode.Image.Rectangle.Y));
                    }

                    // Each piece placed earlier on the old page is removed from that page's list,
                    // inserted at the front of the new page's list and shifted up by the node top
                    // minus the image's new Y. Example: node top 700, image placed at 50, so each
                    // piece moves up by 650.
                    if (resultNode.VerticalLine != null)
                    {
                        // move vertical line below expand box with the image
                        pageLines[resultNode.PageNumber].Remove(resultNode.VerticalLine);
                        // Inserting at index 0 makes the moved pieces draw before anything already
                        // listed on the new page.
                        pageLines[pageNumber.ToInt()].Insert(0, resultNode.VerticalLine);
                        // Both end points move by the same amount, so the line keeps its length.
                        resultNode.VerticalLine.m_Position2.Y -= resultNode.Rectangle.Top - resultNode.Image.Rectangle.Y;
                        resultNode.VerticalLine.m_Position1.Y -= resultNode.Rectangle.Top - resultNode.Image.Rectangle.Y;
                    }
                    // Same move for the horizontal connector, which a parent later reads to end
                    // its vertical line.
                    if (resultNode.HorizontalLine != null)
                    {
                        // move horizontal line below expand box with the image
                        pageLines[resultNode.PageNumber].Remove(resultNode.HorizontalLine);
                        pageLines[pageNumber.ToInt()].Insert(0, resultNode.HorizontalLine);
                        // The line's end points are changed through their fields directly, since a
                        // free line has its own positions besides the base rectangle.
                        resultNode.HorizontalLine.m_Position1.Y -= resultNode.Rectangle.Top - resultNode.Image.Rectangle.Y;
                        resultNode.HorizontalLine.m_Position2.Y -= resultNode.Rectangle.Top - resultNode.Image.Rectangle.Y;
                    }
                    // The text is moved last with Offset, which shifts its stored rectangle.
                    if (resultNode.TextElement != null)
                    {
                        // move text element with the image
                        pageLines[resultNode.PageNumber].Remove(resultNode.TextElement);
                        // Same front insertion as the other moved pieces, keeping the node's parts
                        // together at the start of the page list.
                        pageLines[pageNumber.ToInt()].Insert(0, resultNode.TextElement);
                        resultNode.TextElement.Offset(0, -(resultNode.Rectangle.Top - resultNode.Image.Rectangle.Y));
                    }
                    //
                    //note the new position of the node
                    resultNode.PageNumber = pageNumber.ToInt();
                }
            }
            //
            //two elements horizontal
            System.Drawing.PointF oldPosition = new System.Drawing.PointF(p_Position.X + box.Width, oldChildPoint.Y);
            //both element were on the same height
            if (childPoint.Y > oldPosition.Y)
            { //go to next same height
                // Children start one box width to the right, at the lower of the text end and the
                // image end; if the image reaches further down than the text, children begin below
                // the image.
                oldPosition.Y = childPoint.Y;
            }
            //
            //second element vertical
            if (rootNode.Expanded)
            {
                // lastPage is the page on which this node's current vertical connector segment
                // lies.
                int lastPage = pageNumber.ToInt();
                // Children are laid out in order, each advancing oldPosition through the ref, so
                // each child starts below the previous child's whole subtree.
                foreach (DataTypeTreeNode childNode in rootNode.Children)
                {
                    //one result for each child
                    var childNodeResult = RenderTree(ref pageNumber, ref pageLines, p_grfx, p_Margins, ref oldPosition, p_Font, childNode, disallowMoveToNextPage);
                    // Child results are kept so the tree of results mirrors the data tree.
                    resultNode.Children.Add(childNodeResult);
                    // Inside this loop the node is expanded and has children, so VerticalLine was
                    // created above whenever lines are drawn.
                    if (m_DrawTreeWithLines)
                    {
                        // When a child lands on a later page, the connector is split per page.
                        // Example: lastPage 2, child on page 4: the page-2 segment ends at the
                        // bottom margin, a new segment goes to page 3, is ended there, and a last
                        // segment goes to page 4.
                        while (childNodeResult.PageNumber > lastPage)
                        {
                            // The current segment is cut at the bottom margin of its page.
                            resultNode.VerticalLine.m_Position2.Y = p_Margins.Bottom;
                            // The new segment starts at the top margin at the same X;
                            // RenderFreeLine adds it to the list of the page in pageNumber, so it
                            // is moved to the right page below.
                            resultNode.VerticalLine =
                                RenderFreeLine(ref pageNumber, ref pageLines,
                                new System.Drawing.PointF(resultNode.VerticalLine.m_Position1.X, p_Margins.Top),
                                new System.Drawing.PointF(resultNode.VerticalLine.m_Position1.X, childNodeResult.HorizontalLine.m_Position1.Y),
                                new System.Drawing.Pen(System.Drawing.Color.DarkGray, 1));
                            //
                            lastPage = lastPage + 1;
                            //"remove" point from the last page and add it to the current page
                            pageLines[pageNumber.ToInt()].Remove(resultNode.VerticalLine);
                            // The new segment belongs to lastPage, now one page after the previous
                            // segment.
                            pageLines[lastPage].Add(resultNode.VerticalLine);
                        }
                        // The last segment ends at the child's horizontal connector, so each later
                        // child extends the line further down.
                        resultNode.VerticalLine.m_Position2.Y = childNodeResult.HorizontalLine.m_Position1.Y;
                    }
                }
            }

            // The caller's position moves below this node and its whole subtree, which is how
            // siblings are stacked.
            p_Position.Y = oldPosition.Y;
            // The returned node holds references to its placed parts; it draws nothing itself.
            return resultNode;
        }

        /// <summary>
        /// Prints a document.
        /// </summary>
        /// <param name="documentData">Document which will be printed.</param>
        internal void Print(Document documentData, float scalingFactor)
        {
            // Page settings are created on first use; if that still yields none, printing is
            // skipped without any message.
            if (m_PageSettings == null)
            {
                //use default page settings
                InitPageSettings();
                if (m_PageSettings == null)
                { // still no page settings. cancel print
                    return;
                }
            }
            // ScalingFactor is set after Reset and before DoPrint because CalculatePage and
            // PrintPage divide margins and paper size by it and scale the Graphics transform with
            // it.
            Reset();
            ScalingFactor = scalingFactor;
            DoPrint(documentData);
        }

        protected void DoPrint(Document documentData)
        {
            // The callbacks of both print passes lay out and draw this stored document.
            this.Document = documentData;

            // The working directory is saved here and set back after a normal return, so changes
            // made during printing or by the dialog do not last.
            string oldPath = System.Environment.CurrentDirectory;
            System.Drawing.Printing.PrintDocument doc = new System.Drawing.Printing.PrintDocument();
            doc.PrinterSettings = this.PrinterSettings;
            doc.DefaultPageSettings = this.PageSettings;

            // First pass: CalculatePage lays out all pages through the preview controller; it
            // cancels after its single call, so nothing is output, but PageCount is known for the
            // dialog.
            doc.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(CalculatePage);
            doc.PrintController = new PagePreviewController();
            doc.Print();
            doc.PrintPage -= new System.Drawing.Printing.PrintPageEventHandler(CalculatePage);

            // Dump mode is chosen if either a dump name or an EMF name is set; the dump controller
            // gets only the EMF name, which may be null.
            if (m_DumpFileName != null || m_EMFFileName != null)
            { // Dump file mode is active - no real printing
                // PrintPage is the handler for real output; it reuses the page lists built in the
                // first pass.
                doc.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(PrintPage);
                doc.PrintController = new PageDumpController(this.EmfFileName);
                doc.Print();
                doc.PrintPage -= new System.Drawing.Printing.PrintPageEventHandler(PrintPage);
            }
            else
            {
                // The dialog offers pages 1 to PageCount with page selection enabled.
                System.Windows.Forms.PrintDialog printDialog = new System.Windows.Forms.PrintDialog();
                printDialog.PrinterSettings = this.PrinterSettings;
                printDialog.PrinterSettings.MinimumPage = 1;
                printDialog.PrinterSettings.FromPage = 1;
                printDialog.PrinterSettings.MaximumPage = this.PageCount;
                printDialog.PrinterSettings.ToPage = this.PageCount;
                printDialog.AllowSomePages = true;

                if (printDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    try
                    {
                        // Example: From 3 To 7 gives 7 - 3 + 1 = 5 pages.
                        int numberOfPages = printDialog.PrinterSettings.ToPage - printDialog.PrinterSettings.FromPage + 1;
                        bool proceedPrinting = false;
                        // proceedPrinting becomes true when the user answers anything but OK, and
                        // printing runs only while it is false; without the question it stays
                        // false and printing runs.
                        if (PrintWarningPageCount >= 0 && numberOfPages >= PrintWarningPageCount)
                        {//print message
                            proceedPrinting = (System.Windows.Forms.DialogResult.OK !=
                                System.Windows.Forms.MessageBox.Show(
                                    string.Format(FormatterHelper.dataCulture, GetResourceString("TooMuchPages"), numberOfPages.ToString(FormatterHelper.dataCulture)),
                                     GetResourceString("Printing"),
                                     System.Windows.Forms.MessageBoxButtons.OKCancel,
                                     System.Windows.Forms.MessageBoxIcon.Question));
                        }
                        //
                        if (!proceedPrinting)
                        {
                            // The dialog's settings, including the chosen page range, are stored
                            // before the Print(bool, ...) overload prints.
                            this.PrinterSettings = printDialog.PrinterSettings;
                            Print(false, null);
                        }
                    }
                    catch (System.ComponentModel.Win32Exception ex)
                    {
                        // Any other native error is rethrown by the bare throw with its stack
                        // trace intact.
                        if (ex.NativeErrorCode != 1223)
                        {
                            throw;
                        }
                        // Win32 error code 1223 is thrown when the user cancels printing (for example, by clicking Cancel in the print dialog)
                        // In this case we do nothing and continue the application
                    }
                }
                // After the dialog, whether confirmed or not, the range is set back to the full
                // document and page selection is turned off again.
                printDialog.PrinterSettings.FromPage = printDialog.PrinterSettings.MinimumPage;
                printDialog.PrinterSettings.ToPage = printDialog.PrinterSettings.MaximumPage;
                printDialog.AllowSomePages = false;
            }
            //
            System.Environment.CurrentDirectory = oldPath;
        }

        /// <summary>
        /// Read-only accessors that CalculatePage and PrintPage use to compute the printable area
        /// and the page range.
        /// </summary>
        internal System.Drawing.Printing.PaperSize PageSettingsPaperSize
        {
            get { return m_PageSettingsPaperSize; }
        }

        internal int PrinterSettingsFromPage
        {
            get { return m_PrinterSettingsFromPage; }
        }

        internal int PrinterSettingsToPage
        {
            get { return m_PrinterSettingsToPage; }
        }

        internal bool PageSettingsLandscape
        {
            get { return m_PageSettingsLandscape; }
        }

        internal System.Drawing.Printing.Margins PageSettingsMargins
        {
            get { return m_PageSettingsMargins; }
        }

        /// <summary>
        /// Returns page width divided by the widest element, capped at 3, or 1 when no width was
        /// recorded. Example: page 800, widest 1000 gives 0.8; widest 200 gives 4, capped to 3.
        /// </summary>
        internal float CalculateFitToPageScale()
        {
            if (m_MaxWidthOfElement > 0)
            {
                // Diagnostic trace only; it does not change the returned value.
                System.Diagnostics.Trace.WriteLine("Scale:" + ScalingFactor.ToString(FormatterHelper.dataCulture) + "\t| " + m_MaxWidthOfElement.ToString(FormatterHelper.dataCulture) + "\t| " + m_correspondingWidthOfPage.ToString(FormatterHelper.dataCulture) + "\t -> " + ((m_correspondingWidthOfPage / (m_MaxWidthOfElement + 3))).ToString(FormatterHelper.dataCulture));
                if (m_correspondingWidthOfPage / m_MaxWidthOfElement > 3)
                {
                    return 3;
                }
                return m_correspondingWidthOfPage / m_MaxWidthOfElement;
            }
            else
            {
                return 1.0F;
            }
        }

        /// <summary>
        /// Layout callback of the first pass. The printable area is computed in unscaled units
        /// because the transform below multiplies by ScalingFactor; in landscape, paper width and
        /// height swap.
        /// </summary>
        internal void CalculatePage(object sender, System.Drawing.Printing.PrintPageEventArgs ev)
        {
            System.Drawing.RectangleF area = new System.Drawing.RectangleF(0, 0, 0, 0);
            if (PageSettingsLandscape)
            {
                // Example: portrait paper width 827, left and right margins 50, factor 2 gives X
                // 25 and width 363.5, which the transform scales back to 50 through 777.
                area.X = PageSettingsMargins.Left / ScalingFactor;
                area.Y = PageSettingsMargins.Top / ScalingFactor;
                area.Width = (PageSettingsPaperSize.Height - PageSettingsMargins.Left - PageSettingsMargins.Right) / ScalingFactor;
                area.Height = (PageSettingsPaperSize.Width - PageSettingsMargins.Top - PageSettingsMargins.Bottom) / ScalingFactor;
            }
            else
            { //portrait
                area.X = PageSettingsMargins.Left / ScalingFactor;
                area.Y = PageSettingsMargins.Top / ScalingFactor;
                area.Width = (PageSettingsPaperSize.Width - PageSettingsMargins.Left - PageSettingsMargins.Right) / ScalingFactor;
                area.Height = (PageSettingsPaperSize.Height - PageSettingsMargins.Top - PageSettingsMargins.Bottom) / ScalingFactor;
            }
            //
            System.Drawing.Drawing2D.Matrix m = ev.Graphics.Transform;
            // Prepend makes the scale act on drawing coordinates before the existing page
            // transform.
            m.Scale(ScalingFactor, ScalingFactor, System.Drawing.Drawing2D.MatrixOrder.Prepend);
            ev.Graphics.Transform = m;

            // The whole document is laid out in this one call, filling the per-page lists.
            RenderDocument(ev.Graphics, area, PageSettingsLandscape);

            // The counter is set back to 1 for the printing pass, and HasMorePages false with
            // Cancel true ends this pass after its single call.
            m_pageNumber.Set(1);
            ev.HasMorePages = false;
            ev.Cancel = true;
        }

        protected string GetResourceString(string id)
        {
            // The resource provider is created on first use for the current UI culture and then
            // reused.
            if (m_ResourceProvider == null)
            {
                m_ResourceProvider = new StringTable.ResourceProvider(this.CurrentUICultureName);
            }
            if (m_ResourceProvider != null)
            {
                return m_ResourceProvider.GetResourceString(id);
            }
            return "Error resource not found 'StringTable'";
        }

        /// <summary>
        /// Prints a page - called for each page by .net framework.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="ev"></param>
        internal void PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs ev)
        {
            // HasMorePages is passed through a local because a property cannot be passed by ref,
            // then written back to the event.
            try
            {
                bool p = ev.HasMorePages;
                this.PrintPage(ev.PageSettings.Landscape, ev.Graphics, ref p);
                ev.HasMorePages = p;
            }
            catch (Exception e)
            {
                // The error is shown with its stack trace and then rethrown, so the print job
                // still fails.
                System.Windows.Forms.MessageBox.Show(e.StackTrace, e.Message);
                throw;
            }
        }

        /// <summary>
        /// Draws one page from the stored page lists. The area is computed as in CalculatePage,
        /// from the PageSettingsLandscape property, while RenderDocument receives the landscape
        /// flag passed in.
        /// </summary>
        internal void PrintPage(bool p_PageSettingsLandscape, System.Drawing.Graphics grfx, ref bool HasMorePages)
        {
            System.Drawing.RectangleF area = new System.Drawing.RectangleF(0, 0, 0, 0);
            if (PageSettingsLandscape)
            {
                area.X = PageSettingsMargins.Left / ScalingFactor;
                area.Y = PageSettingsMargins.Top / ScalingFactor;
                area.Width = (PageSettingsPaperSize.Height - PageSettingsMargins.Left - PageSettingsMargins.Right) / ScalingFactor;
                area.Height = (PageSettingsPaperSize.Width - PageSettingsMargins.Top - PageSettingsMargins.Bottom) / ScalingFactor;
            }
            else
            { //portrait
                area.X = PageSettingsMargins.Left / ScalingFactor;
                area.Y = PageSettingsMargins.Top / ScalingFactor;
                area.Width = (PageSettingsPaperSize.Width - PageSettingsMargins.Left - PageSettingsMargins.Right) / ScalingFactor;
                area.Height = (PageSettingsPaperSize.Height - PageSettingsMargins.Top - PageSettingsMargins.Bottom) / ScalingFactor;
            }
            //
            System.Drawing.Drawing2D.Matrix m = grfx.Transform;
            // Same prepended scale as in CalculatePage, so stored coordinates map onto the page
            // the same way.
            m.Scale(ScalingFactor, ScalingFactor, System.Drawing.Drawing2D.MatrixOrder.Prepend);
            grfx.Transform = m;

            // If no layout pass has run, the document is laid out here on the first page call and
            // the counter starts at 1.
            if (m_PageLines.PageCount == 0)
            {
                RenderDocument(grfx, area, p_PageSettingsLandscape);
                //
                m_pageNumber.Set(1);
            }

            //start on PrinterSettingsFromPage
            if (PrinterSettingsFromPage > 0 && m_pageNumber.ToInt() < PrinterSettingsFromPage)
            {
                // Skips ahead to the first requested page. Example: FromPage 3 with the counter at
                // 1 makes the first output page 3.
                m_pageNumber.Set(PrinterSettingsFromPage);
            }
            //
            if (m_pageNumber.ToInt() < m_PageLines.PageCount)
            {//page number 1 should be the first line
                // Pages are indexed from 1, so a PageCount of 4 prints pages 1 to 3.
                System.Collections.ArrayList arrayList = m_PageLines[m_pageNumber.ToInt()];
                foreach (RenderResult renderResult in arrayList)
                {
                    // Results draw in list order; pieces RenderTree inserted at index 0 draw
                    // first, and an orientation change alters the transform for the results after
                    // it.
                    renderResult.Print(grfx);
                }
            }
            //
            m_pageNumber.Increment();
            //
            if (m_PageLines.PageCount > m_pageNumber.ToInt())
            {//there are pages left to print
                //stop on PrinterSettingsToPage
                if (PrinterSettingsToPage > 0 && m_pageNumber.ToInt() > PrinterSettingsToPage)
                {
                    // Stops once the counter passes ToPage. Example: ToPage 5, after page 5 the
                    // counter is 6, so no more pages.
                    HasMorePages = false;
                }
                else
                {
                    HasMorePages = true;
                }
            }
            else
            {//end of document
                // At the end of the document the counter goes back to 1 for the next run.
                m_pageNumber.Set(1);
            }
        }

        /// <summary>
        /// Page-counter change handler used during rendering; each change to a value above 3000
        /// increments StopRenderProcess.
        /// </summary>
        private void m_pageNumber_ValueChangedWhileRenderPages(int newValue)
        {
            if (newValue > 3000)
            {// stop on overflow
                StopRenderProcess.Increment();
            }
        }
        #region Public properties
        /// <summary>
        /// Set EMF dump filename.
        /// </summary>
        /// <remarks>
        /// If a EMF filename is set, the printer output is written into this EMF file and not send to the printer.
        /// If the value is null no EMF dump is written.
        /// </remarks>
        public string EmfFileName
        {
            // Stored as a FileInfo, so the getter returns the full path even when a relative name
            // was set; null turns the EMF dump off.
            get { return m_EMFFileName == null ? null : m_EMFFileName.FullName; }
            set
            {
                if (value == null)
                {
                    m_EMFFileName = null;
                }
                else
                {
                    m_EMFFileName = new System.IO.FileInfo(value);
                }
            }
        }

        public string DumpFileName
        {
            // Same pattern as EmfFileName; a non-null value also switches DoPrint to dump mode.
            get { return m_DumpFileName == null ? null : m_DumpFileName.FullName; }
            set
            {
                if (value == null)
                {
                    m_DumpFileName = null;
                }
                else
                {
                    m_DumpFileName = new System.IO.FileInfo(value);
                }
            }
        }
        #endregion

        #region Nested classes
         /// <summary>
         /// Base of all placed results: a rectangle in layout coordinates, three Print targets
         /// (GDI+, IRenderToPDF, PDFFile) and an XML Dump.
         /// </summary>
         internal abstract class RenderResult : IRenderResultPDF
        {
            public abstract void Print(System.Drawing.Graphics grfx);
            /// <summary>
            /// Renders the given result to the row object in the given PDF
            /// </summary>
            /// <param name="iRenderToPDF"></param>
            public abstract void Print(Siemens.Energy.Printing.PDF.IRenderToPDF iRenderToPDF);
            public abstract void Print(Siemens.Energy.Printing.PDF.PDFFile file);

            /// <summary>
            /// RectangleF is a struct, so Rectangle returns a copy; only Move, SetSize and Offset
            /// change the stored rectangle.
            /// </summary>
            System.Drawing.RectangleF m_Rectangle;

            /// <summary>
            /// Subclasses write their own element and call this to nest the rectangle element
            /// inside it.
            /// </summary>
            public virtual void Dump(System.Xml.XmlTextWriter file)
            {
                file.WriteStartElement("RenderResult");
                file.WriteAttributeString("Rectangle", this.Rectangle.ToString());
                file.WriteEndElement();
            }
            public System.Drawing.RectangleF Rectangle
            {
                get { return m_Rectangle; }
            }
            //

            public virtual void Move(System.Drawing.PointF p_Position)
            {
                // Move sets only the location and keeps the size.
                m_Rectangle.X = p_Position.X;
                m_Rectangle.Y = p_Position.Y;
            }
            public virtual void SetSize(System.Drawing.SizeF size)
            {
                m_Rectangle.Width = size.Width;
                m_Rectangle.Height = size.Height;
            }

            /// <summary>
            /// Offset shifts relative to the current place; RenderTree uses it to carry text and
            /// expand boxes onto a new page.
            /// </summary>
            public virtual void Offset(float x, float y)
            {
                m_Rectangle.X += x;
                m_Rectangle.Y += y;
            }
            public RenderResult(System.Drawing.RectangleF p_Rectangle)
            {
                m_Rectangle = p_Rectangle;
            }
        }
        /// <summary>
        /// Zero-size marker placed in a page list to switch orientation for the results drawn after
        /// it.
        /// </summary>
        internal class RenderResultOrientationChange : RenderResult
        {
            public override void Dump(System.Xml.XmlTextWriter file)
            {
                file.WriteStartElement("RenderResultOrientationChange");
                file.WriteAttributeString("m_PageSettingsLandscape", m_PageSettingsLandscape.ToString());
                file.WriteAttributeString("m_PageSettingsPaperSize", m_PageSettingsPaperSize.ToString());
                file.WriteAttributeString("NextOrientation", this.NextOrientation.ToString());
                file.WriteAttributeString("ScalingFactor", this.ScalingFactor.ToString(FormatterHelper.dataCulture));
                base.Dump(file);
                file.WriteEndElement();
            }

            bool m_PageSettingsLandscape;
            System.Drawing.Printing.PaperSize m_PageSettingsPaperSize;
            /// <summary>
            /// Target orientation; nothing happens when it equals the current page orientation.
            /// </summary>
            public Orientation NextOrientation = Orientation.Portrait;
            /// <summary>
            /// Used only in Dump.
            /// </summary>
            float ScalingFactor = 1F;

            public RenderResultOrientationChange(Orientation p_NextOrientation, bool p_PageSettingsLandscape, System.Drawing.Printing.PaperSize p_PageSettingsPaperSize, float scalingFactor)
                : base(new System.Drawing.RectangleF(0, 0, 0, 0))
            {
                this.ScalingFactor = scalingFactor;
                this.NextOrientation = p_NextOrientation;
                m_PageSettingsLandscape = p_PageSettingsLandscape;
                m_PageSettingsPaperSize = p_PageSettingsPaperSize;
            }

            /// <summary>
            /// Portrait to landscape rotates by -90 degrees and shifts by the paper height;
            /// landscape to portrait does the same with the paper width. The change stays on the
            /// Graphics for later results.
            /// </summary>
            public override void Print(System.Drawing.Graphics grfx)
            {
                if (!m_PageSettingsLandscape && NextOrientation == Orientation.Landscape)
                {
                    grfx.RotateTransform(-90);
                    grfx.TranslateTransform(-m_PageSettingsPaperSize.Height, 0);
                }
                if (m_PageSettingsLandscape && NextOrientation == Orientation.Portrait)
                {
                    grfx.RotateTransform(-90);
                    grfx.TranslateTransform(-m_PageSettingsPaperSize.Width, 0);
                }
            }
            /// <summary>
            /// Renders the given result to the row object in the given PDF
            /// </summary>
            /// <param name="iRenderToPDF"></param>
            public override void Print(Siemens.Energy.Printing.PDF.IRenderToPDF iRenderToPDF)
            {
                // The PDF target is told only when the orientation actually changes.
                if (!m_PageSettingsLandscape && NextOrientation == Orientation.Landscape)
                {
                    iRenderToPDF.SetPageOrientation(NextOrientation);
                }
                if (m_PageSettingsLandscape && NextOrientation == Orientation.Portrait)
                {
                    iRenderToPDF.SetPageOrientation(NextOrientation);
                }
            }
            /// <summary>
            /// The bool passed is true for landscape and false for portrait.
            /// </summary>
            public override void Print(Siemens.Energy.Printing.PDF.PDFFile file)
            {
                if (!m_PageSettingsLandscape && NextOrientation == Orientation.Landscape)
                {
                    file.SetPageOrientation(true);
                }
                if (m_PageSettingsLandscape && NextOrientation == Orientation.Portrait)
                {
                    file.SetPageOrientation(false);
                }
            }
        }

        /// <summary>
        /// Records where a tree node was placed. Its own Print methods draw nothing; the drawn
        /// parts sit in the page lists, and these fields let RenderTree move them together.
        /// </summary>
        internal class RenderResultTreeNode : RenderResult
        {
            public System.Collections.ArrayList Children = new System.Collections.ArrayList();
            /// <summary>
            /// Page where the node's parts currently are; RenderTree updates it when the text or
            /// image moves to a new page.
            /// </summary>
            public int PageNumber;
            public RenderResultExpandBox ExpandBox;
            public RenderResultImage Image;
            public RenderResultText TextElement;
            public RenderResultFreeLine HorizontalLine;
            public RenderResultFreeLine VerticalLine;

            public override void Dump(System.Xml.XmlTextWriter file)
            {
                file.WriteStartElement("RenderResultTreeNode");
                file.WriteAttributeString("PageNumber", PageNumber.ToString(FormatterHelper.dataCulture));

                base.Dump(file);
                file.WriteEndElement();
            }
            public RenderResultTreeNode(System.Drawing.PointF p_Position, int p_PageNumber)
                : base(new System.Drawing.RectangleF(p_Position.X, p_Position.Y, 1, 1))
            {
                PageNumber = p_PageNumber;
            }

            /// <summary>
            /// Nothing to draw; the parts are drawn from the page lists.
            /// </summary>
            public override void Print(System.Drawing.Graphics grfx)
            {
                return;
            }
            public override void Print(Siemens.Energy.Printing.PDF.IRenderToPDF iRenderToPDF)
            {
                return;
            }
            public override void Print(Siemens.Energy.Printing.PDF.PDFFile file)
            {
                return;
            }
        }
        internal class RenderResultText : RenderResult
        {
            /// <summary>
            /// Writes text, alignment and font; Text must not be null here since ToString is called
            /// on it.
            /// </summary>
            public override void Dump(System.Xml.XmlTextWriter file)
            {
                file.WriteStartElement("RenderResultText");
                file.WriteAttributeString("Text", this.Text.ToString());
                file.WriteAttributeString("Align", this.Align.ToString());
                file.WriteAttributeString("Font", this.Font.ToString());
                base.Dump(file);
                file.WriteEndElement();
            }

            /// <summary>
            /// Shared, lazily created format with word trimming, no clipping and centred alignment,
            /// built on first access.
            /// </summary>
            protected static System.Drawing.StringFormat s_StringFormatWordBreak = null;
            public string Text;
            /// <summary>
            /// Each text keeps its own format so its alignment does not affect other texts.
            /// </summary>
            protected System.Drawing.StringFormat Format;
            protected System.Drawing.Font m_Font;

            public static System.Drawing.StringFormat StringFormatWordBreak
            {
                get
                {
                    if (s_StringFormatWordBreak == null)
                    {
                        s_StringFormatWordBreak = new System.Drawing.StringFormat();
                        s_StringFormatWordBreak.Trimming = System.Drawing.StringTrimming.Word;
                        s_StringFormatWordBreak.FormatFlags |= System.Drawing.StringFormatFlags.NoClip;
                        s_StringFormatWordBreak.Alignment = System.Drawing.StringAlignment.Center;
                    }
                    return s_StringFormatWordBreak;
                }
            }


            public System.Drawing.StringAlignment Align
            {
                get { return this.Format.Alignment; }
            }

            public System.Drawing.Font Font
            {
                get { return m_Font; }
            }

            /// <summary>
            /// Text, font and alignment are kept; font and alignment are applied when drawing, and
            /// the rectangle comes from layout.
            /// </summary>
            public RenderResultText(System.Drawing.RectangleF p_Rectangle, string p_Text, System.Drawing.Font p_Font, System.Drawing.StringAlignment p_Align)
                : base(p_Rectangle)
            {
                this.Text = p_Text;
                this.m_Font = p_Font;
                this.Format = new System.Drawing.StringFormat();
                this.Format.Trimming = System.Drawing.StringTrimming.Word;
                this.Format.FormatFlags |= System.Drawing.StringFormatFlags.NoClip;
                this.Format.Alignment = p_Align;
            }

            public override void Print(System.Drawing.Graphics grfx)
            {
                // The box was measured at the layout's scale; drawn at another (the preview's zoom),
                // libgdiplus may need more width for it. A box measured as one line keeps its text on
                // one line, as measured, instead of wrapping words out of the box.
                System.Drawing.StringFormat format = (System.Drawing.StringFormat)this.Format.Clone();
                // The format is cloned so NoWrap does not stick to the stored one. Example: font
                // height 12 gives a limit of 18; a box 14 high counts as one line.
                if (this.Rectangle.Height < 1.5f * this.Font.GetHeight(grfx))
                    format.FormatFlags |= System.Drawing.StringFormatFlags.NoWrap;
                grfx.DrawString(this.Text, this.Font, System.Drawing.Brushes.Black, this.Rectangle, format);
            }

            /// <summary>
            /// Renders the given result to the row object in the PDFFile object
            /// </summary>
            /// <param name="file"></param>
            public override void Print(Siemens.Energy.Printing.PDF.PDFFile file)
            {
                // PDF coordinates start at the bottom left, so Y is flipped. Example: page height
                // 842, top 100, height 20 gives Y 722.
                System.Drawing.RectangleF TransformedRectangle = new System.Drawing.RectangleF(
                    this.Rectangle.Left,
                    file.PageSize.Height - this.Rectangle.Top - this.Rectangle.Height,
                    this.Rectangle.Width,
                    this.Rectangle.Height);

                // Underline is drawn as a separate line an eighth of the height above the flipped
                // rectangle's lower edge; bold uses width 2 and one unit lower.
                if (this.Font.Underline)
                {
                    if (this.Font.Bold)
                    {
                        System.Drawing.Point p1 = new System.Drawing.Point(
                            (int)TransformedRectangle.Left,
                            (int)(TransformedRectangle.Top + TransformedRectangle.Height / 8) - 1);
                        System.Drawing.Point p2 = new System.Drawing.Point(
                            (int)TransformedRectangle.Right,
                            (int)(TransformedRectangle.Top + TransformedRectangle.Height / 8) - 1);
                        file.Add(new Siemens.Energy.Printing.PDF.PDF_RenderLine(p1,
                            p2, 2));
                    }
                    else
                    {
                        System.Drawing.Point p1 = new System.Drawing.Point(
                            (int)TransformedRectangle.Left,
                            (int)(TransformedRectangle.Top + TransformedRectangle.Height / 8));
                        System.Drawing.Point p2 = new System.Drawing.Point(
                            (int)TransformedRectangle.Right,
                            (int)(TransformedRectangle.Top + TransformedRectangle.Height / 8));
                        file.Add(new Siemens.Energy.Printing.PDF.PDF_RenderLine(p1,
                            p2, 1));
                    }
                }
                // Strikeout is drawn the same way at half the height.
                if (this.Font.Strikeout)
                {
                    if (this.Font.Bold)
                    {
                        System.Drawing.Point p1 = new System.Drawing.Point(
                            (int)TransformedRectangle.Left,
                            (int)(TransformedRectangle.Top + TransformedRectangle.Height / 2f) - 1);
                        System.Drawing.Point p2 = new System.Drawing.Point(
                            (int)TransformedRectangle.Right,
                            (int)(TransformedRectangle.Top + TransformedRectangle.Height / 2f) - 1);
                        file.Add(new Siemens.Energy.Printing.PDF.PDF_RenderLine(p1,
                            p2, 2));
                    }
                    else
                    {
                        System.Drawing.Point p1 = new System.Drawing.Point(
                            (int)TransformedRectangle.Left,
                            (int)(TransformedRectangle.Top + TransformedRectangle.Height / 2f));
                        System.Drawing.Point p2 = new System.Drawing.Point(
                            (int)TransformedRectangle.Right,
                            (int)(TransformedRectangle.Top + TransformedRectangle.Height / 2f));
                        file.Add(new Siemens.Energy.Printing.PDF.PDF_RenderLine(p1,
                            p2, 1));
                    }
                }

                // Blank text writes nothing but the lines above.
                string text = this.Text.Trim();
                // The baseline sits 35 percent of the font size above the box bottom. Example:
                // size 10, bottom 100, page 842 gives Y 745.5.
                float bottomDifference = Font.Size * 0.35f;
                if (text.Trim().Length > 0)
                {
                    System.Drawing.PointF pos = new System.Drawing.PointF(this.Rectangle.Left + 1, file.PageSize.Height - this.Rectangle.Bottom + bottomDifference);
                    // The third argument selects the style: 1 regular, 2 bold, 3 italic, 4 bold
                    // italic; the size is font size times 1.4, truncated, so 10 gives 14.
                    if (this.Font.Bold)
                    {
                        if (this.Font.Italic)
                        {
                            file.Add(new Siemens.Energy.Printing.PDF.PDF_RenderText(text, pos, 4, (int)(Font.Size * 1.4)));
                        }
                        else
                        {
                            file.Add(new Siemens.Energy.Printing.PDF.PDF_RenderText(text, pos, 2, (int)(Font.Size * 1.4)));
                        }
                    }
                    else
                    {
                        if (this.Font.Italic)
                        {
                            file.Add(new Siemens.Energy.Printing.PDF.PDF_RenderText(text, pos, 3, (int)(Font.Size * 1.4)));
                        }
                        else
                        {
                            file.Add(new Siemens.Energy.Printing.PDF.PDF_RenderText(text, pos, 1, (int)(Font.Size * 1.4)));
                        }
                    }
                }
            }
            /// <summary>
            /// Unlike the PDFFile path, the untrimmed text is passed on; blank text is skipped.
            /// </summary>
            public override void Print(Siemens.Energy.Printing.PDF.IRenderToPDF iRenderToPDF)
            {
                if (this.Text.Trim().Length > 0)
                {
                    iRenderToPDF.AddText(this.Text, this.Rectangle, this.Font, this.Align);
                }
                else
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Index line showing a table's name, with a page number added later by SetPageNumber.
        /// </summary>
        internal class RenderResultIndexElement : RenderResultText
        {
            public override void Dump(System.Xml.XmlTextWriter file)
            {
                file.WriteStartElement("RenderResultIndex");
                base.Dump(file);
                file.WriteEndElement();
            }

            protected RenderResultText PageNumber;

            public void SetPageNumber(System.Drawing.Graphics p_grfx, string pageNumber)
            {
                // The page number is measured and placed flush against the element's right edge.
                // Example: right edge 500, number width 20 gives X 480.
                System.Drawing.SizeF messureStringF = p_grfx.MeasureString(pageNumber, this.Font);
                System.Drawing.RectangleF pageNumberRectangle = new System.Drawing.RectangleF(
                    this.Rectangle.Right - messureStringF.Width,
                    this.Rectangle.Y,
                    messureStringF.Width,
                    messureStringF.Height);
                this.PageNumber = new RenderResultText(pageNumberRectangle, pageNumber, this.Font, System.Drawing.StringAlignment.Far);
            }

            public RenderResultIndexElement(System.Drawing.RectangleF p_Rectangle, DataTypeTable p_table, System.Drawing.Font p_Font)
                : base(p_Rectangle, p_table.Data.TableName, p_Font, System.Drawing.StringAlignment.Near) { }

            /// <summary>
            /// The page number is drawn only after SetPageNumber has run.
            /// </summary>
            public override void Print(System.Drawing.Graphics grfx)
            {
                base.Print(grfx);
                if (this.PageNumber != null)
                {
                    this.PageNumber.Print(grfx);
                }
            }
            public override void Print(Siemens.Energy.Printing.PDF.IRenderToPDF iRenderToPDF)
            {
                base.Print(iRenderToPDF);
                if (this.PageNumber != null)
                {
                    this.PageNumber.Print(iRenderToPDF);
                }
            }
            public override void Print(Siemens.Energy.Printing.PDF.PDFFile file)
            {
                base.Print(file);
                if (this.PageNumber != null)
                {
                    this.PageNumber.Print(file);
                }
            }
        }

        internal partial class RenderResultIndex : RenderResult
        {
            public override void Dump(System.Xml.XmlTextWriter file)
            {
                file.WriteStartElement("RenderResultIndex");
                base.Dump(file);
                file.WriteEndElement();
            }

            /// <summary>
            /// Headings and tables use the dictionary indexer, so one not collected throws
            /// KeyNotFoundException; images are added on first request.
            /// </summary>
            public string GetHeadingNumber(DataTypeHeading heading)
            {
                return this.Heading2Index[heading].NumberString;
            }
            public string GetTableNumber(DataTypeTable table)
            {
                return this.Table2Index[table].NumberString;
            }
            public string GetTableNumber(DataTypeArray array)
            {
                return this.Table2Index[array].NumberString;
            }
            public string GetImageNumber(DataTypeImage image)
            {
                if (!this.Image2Index.ContainsKey(image))
                {
                    // The image's number string comes from FormatterHelper when it is first asked
                    // for.
                    this.Image2Index.Add(image, new ImageItem(m_FormatterHelper.GetNumberString(image)));
                }
                return this.Image2Index[image].NumberString;
            }

            private System.Collections.Generic.Dictionary<DataTypeHeading, IndexItem> Heading2Index = new System.Collections.Generic.Dictionary<DataTypeHeading, IndexItem>();
            /// <summary>
            /// Keyed by DataTypeBase so tables and arrays share one map and one lookup.
            /// </summary>
            private System.Collections.Generic.Dictionary<DataTypeBase, TableItem> Table2Index = new System.Collections.Generic.Dictionary<DataTypeBase, TableItem>();
            private System.Collections.Generic.Dictionary<DataTypeImage, ImageItem> Image2Index = new System.Collections.Generic.Dictionary<DataTypeImage, ImageItem>();
            private FormatterHelper m_FormatterHelper;
            private IStyleSettings m_StyleManager;
            /// <summary>
            /// Title results for the table of contents, list of tables and list of images.
            /// </summary>
            private RenderResultHeading m_RenderResultTableOfContentsTitle;
            private RenderResultHeading m_RenderResultListOfTablesTitle;
            private RenderResultHeading m_RenderResultListOfImagesTitle;

            /// <summary>
            /// Helper and style manager are set before CollectAllElements runs, and the base
            /// rectangle starts empty.
            /// </summary>
            public RenderResultIndex(IStyleSettings styleManager, Document document)
                : base(new System.Drawing.RectangleF())
            {
                this.m_FormatterHelper = new FormatterHelper(document);
                this.m_StyleManager = styleManager;
                this.CollectAllElements(document);
            }
        }
        #endregion
    }
}
