/*
 * Lays out the page frame (header and footer) and stamps it onto each laid-out page. InitMargins
 * derives portrait and landscape page rectangles and two column rectangles from one set of page
 * margins. PrepareHeaderAndFooter then renders a header and footer for both orientations into
 * m_HeaderPortrait, m_FooterPortrait and their landscape counterparts, and moves the start
 * positions below the header. ModifyMarginsToConsiderHeaderAndFooter reads those fields, so it
 * must run after them, and narrows every rectangle to the band between header and footer.
 * FillOrientation decides each page's orientation and has CopyFrameElementsToPage add per-page
 * copies of the matching frame, with chapter text and page numbers filled in. SplitTextIntoLines
 * is a standalone helper that wraps text to a width.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Xml.XPath;
using Siemens.Energy.Printing.Properties;

namespace Siemens.Energy.Printing
{
    internal partial class FormatterPRN : DocumentContent, IFormatterToPreviewControl, IFormatterToPreview, IFormatterToDevice, IFormatter
    {
        #region internal methods
        /// <summary>
        /// Copies all the elements from the pageLineArrayHeaderFooter to the page "pageNumber", in the PageLines
        /// </summary>
        /// <param name="pageNumber">The page number to receive the header and footer elements in </param>
        /// <param name="pageLineArrayHeaderFooter">HeaderLandscape or HeaderPortrait</param>
        internal void CopyFrameElementsToPage ( int pageNumber, PageLineArray pageLineArrayHeaderFooter, Graphics grfx )
        {
            // Only pages that already hold content get frame elements; a missing or empty page is
            // left without header and footer.
            ArrayList PageLine = m_PageLines[pageNumber];
            if ( PageLine != null && PageLine.Count > 0 )
            {
                // Every page of the frame array is walked, and all of its elements are appended to
                // the single target page.
                for ( int copyPage = 0; copyPage < pageLineArrayHeaderFooter.PageCount; copyPage++ )
                {
                    ArrayList PageLine1 = pageLineArrayHeaderFooter[copyPage];
                    if ( PageLine1 != null && PageLine1.Count > 0 )
                    {
                        foreach ( RenderResult renderResult in PageLine1 )
                        {
                            // Headers and footers are copied per page so each copy can carry its
                            // own chapter and page number; any other render result is appended as
                            // the same instance that the frame array holds.
                            var header = renderResult as RenderResultHeader;
                            if ( header != null )
                            {
                                bool isNullFound = false;
                                string currentChapter = string.Empty;
                                // The header's chapter is the text of the page's second element
                                // when that element is a heading with level up to
                                // DataTypeIndex.MaxLevel. With no second element, a non-heading
                                // there, or a deeper heading level, the index is asked which
                                // chapter the page belongs to.
                                if ( m_PageLines.PageCount > pageNumber )
                                {
                                    ArrayList ts = m_PageLines[pageNumber];
                                    // Index 1 is inspected, not 0, so only a heading placed
                                    // directly after the page's first element counts.
                                    RenderResultHeading heading = ts.Count > 1 ? ts[1] as RenderResultHeading : null;
                                    if ( heading == null )
                                    {
                                        isNullFound = true;
                                    }
                                    if ( !isNullFound && heading.HeadingLevel <= DataTypeIndex.MaxLevel )
                                    {
                                        if ( currentChapter != null && currentChapter.Length == 0  )
                                        {
                                            currentChapter = ((RenderResultHeading) m_PageLines[pageNumber][1]).HeadingText.Text;
                                        }
                                    }
                                    else
                                    {
                                        currentChapter = m_Index.GetChapterForPage(pageNumber);
                                    }
                                }
                                // The last argument is the highest page index, e.g. 9 for a page
                                // list of ten pages.
                                PageLine.Add ( header.CreateCopyForPage(currentChapter, pageNumber, m_PageLines.PageCount - 1) );
                            }
                            else
                            {
                                var footer = renderResult as RenderResultFooter;
                                if ( footer != null )
                                {
                                    bool isNullFound = false;
                                    // A non-empty Document.ChapterHeading is used for every
                                    // footer; only an empty one falls back to the index lookup,
                                    // while a null one stays null.
                                    string currentChapter = Document.ChapterHeading;
                                    if ( currentChapter != null && currentChapter.Length == 0 )
                                    {
                                        currentChapter = m_Index.GetChapterForPage(pageNumber);
                                    }
                                    // The flag passed to the footer is set only when a following
                                    // page exists, the chapter is non-empty, and that next page
                                    // has a second element which is not a heading. A next page
                                    // with at most one element leaves it false.
                                    if ( m_PageLines.PageCount > pageNumber + 1 )
                                    {
                                        ArrayList ts = m_PageLines[pageNumber + 1];
                                        bool isNextChapter = string.IsNullOrEmpty(currentChapter);
                                        if ( ts.Count > 1 && !(ts[1] is RenderResultHeading) && !isNextChapter )
                                        {
                                            isNullFound = true;
                                        }
                                    }
                                    PageLine.Add ( footer.CreateCopyForPage(currentChapter, isNullFound, pageNumber, m_PageLines.PageCount - 1) );
                                }
                                else
                                {
                                    PageLine.Add(renderResult);
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Keeps Left and Width of each of the six rectangles but clips its vertical extent to the
        /// band between its orientation's header bottom and footer top. Example: a portrait header
        /// ending at 120 and a footer starting at 1050 give Top 120 and Height 930 for all three
        /// portrait rectangles.
        /// </summary>
        private void ModifyMarginsToConsiderHeaderAndFooter ( ref RectangleF PageMarginsPortrait,
                                                              ref RectangleF PageMarginsLandscape,
                                                              ref RectangleF Column1MarginsPortrait,
                                                              ref RectangleF Column2MarginsPortrait,
                                                              ref RectangleF Column1MarginsLandscape,
                                                              ref RectangleF Column2MarginsLandscape )
        {
            PageMarginsPortrait = new RectangleF(PageMarginsPortrait.Left,
                                                 m_HeaderPortrait.Rectangle.Bottom,
                                                 PageMarginsPortrait.Width,
                                                 m_FooterPortrait.Rectangle.Top - m_HeaderPortrait.Rectangle.Bottom);
            Column1MarginsPortrait = new RectangleF(Column1MarginsPortrait.Left,
                                                    m_HeaderPortrait.Rectangle.Bottom,
                                                    Column1MarginsPortrait.Width,
                                                    m_FooterPortrait.Rectangle.Top - m_HeaderPortrait.Rectangle.Bottom );
            Column2MarginsPortrait = new RectangleF(Column2MarginsPortrait.Left,
                                                    m_HeaderPortrait.Rectangle.Bottom,
                                                    Column2MarginsPortrait.Width,
                                                    m_FooterPortrait.Rectangle.Top - m_HeaderPortrait.Rectangle.Bottom );

            // The landscape rectangles use the landscape header and footer, which were laid out
            // against the landscape page margins.
            PageMarginsLandscape = new RectangleF(PageMarginsLandscape.Left,
                                                  m_HeaderLandscape.Rectangle.Bottom,
                                                  PageMarginsLandscape.Width,
                                                  m_FooterLandscape.Rectangle.Top - m_HeaderLandscape.Rectangle.Bottom );
            Column1MarginsLandscape = new RectangleF(Column1MarginsLandscape.Left,
                                                     m_HeaderLandscape.Rectangle.Bottom,
                                                     Column1MarginsLandscape.Width,
                                                     m_FooterLandscape.Rectangle.Top - m_HeaderLandscape.Rectangle.Bottom);
            Column2MarginsLandscape = new RectangleF(Column2MarginsLandscape.Left,
                                                     m_HeaderLandscape.Rectangle.Bottom,
                                                     Column2MarginsLandscape.Width,
                                                     m_FooterLandscape.Rectangle.Top - m_HeaderLandscape.Rectangle.Bottom);
        }

        /// <summary>
        /// Renders one header and one footer per orientation and keeps them in fields for later
        /// copying onto pages; m_pageNumber is passed by ref to each render call.
        /// </summary>
        private void PrepareHeaderAndFooter ( Graphics grfx,
                                   ref RectangleF PageMarginsPortrait,
                                   ref RectangleF PageMarginsLandscape,
                                   ref PointF PagePositionPortrait,
                                   ref PointF PagePositionLandscape,
                                   ref PointF Column1PositionPortrait,
                                   ref PointF Column2PositionPortrait,
                                   ref PointF Column1PositionLandscape,
                                   ref PointF Column2PositionLandscape )
        {
            // The positions the render calls leave in the ref parameters are discarded, because
            // the page positions are overwritten below.
            m_HeaderLandscape = RenderLandscapeHeader(ref m_pageNumber, grfx, m_PageLinesLandscape, PageMarginsLandscape, ref PagePositionLandscape);
            m_HeaderPortrait = RenderPortraitHeader(ref m_pageNumber, grfx, m_PageLinesPortrait, PageMarginsPortrait, ref PagePositionPortrait);

            m_FooterLandscape = RenderLandscapeFooter(ref m_pageNumber, grfx, m_PageLinesLandscape, PageMarginsLandscape, ref PagePositionLandscape);
            m_FooterPortrait = RenderPortraitFooter(ref m_pageNumber, grfx, m_PageLinesPortrait, PageMarginsPortrait, ref PagePositionPortrait);

            // Text starts one first-tab-stop indent in from the left margin and directly under the
            // header; both column Y values follow so the columns start level with page text, while
            // the column X values from InitMargins are kept.
            PagePositionLandscape.X = PageMarginsLandscape.Left + GetTabStopOffset(1);
            PagePositionLandscape.Y = m_HeaderLandscape.Rectangle.Bottom;
            Column1PositionLandscape.Y = PagePositionLandscape.Y;
            Column2PositionLandscape.Y = PagePositionLandscape.Y;

            PagePositionPortrait.X = PageMarginsPortrait.Left + GetTabStopOffset(1);
            PagePositionPortrait.Y = m_HeaderPortrait.Rectangle.Bottom;
            Column1PositionPortrait.Y = PagePositionPortrait.Y;
            Column2PositionPortrait.Y = PagePositionPortrait.Y;
        }

        /// <summary>
        /// Computes the portrait and landscape page and column margins and their start positions
        /// from the given page margins.
        /// </summary>
        /// <returns>The unchanged page margins</returns>
        private RectangleF InitMargins ( RectangleF p_PageMargins,
                      out RectangleF PageMarginsPortrait, out RectangleF Column1MarginsPortrait, out RectangleF Column2MarginsPortrait,
                      out RectangleF PageMarginsLandscape, out RectangleF Column1MarginsLandscape, out RectangleF Column2MarginsLandscape,
                      out PointF Column1PositionPortrait, out PointF Column2PositionPortrait, out PointF PagePositionPortrait,
                      out PointF Column1PositionLandscape, out PointF Column2PositionLandscape, out PointF PagePositionLandscape )
        {
            // xOffset is the first tab stop offset, used as the indent in front of column 1.
            float xOffset = GetTabStopOffset(1);

            // The incoming margins describe the paper as currently oriented; the other
            // orientation's rectangle is derived by rotating them, with width and height swapped.
            if ( PageSettingsLandscape )
            {
                // Example: paper width 1100 and margins Left 50, Top 40, Width 1000, Height 750
                // give a portrait rectangle at X = 1100 - 750 - 40 = 310, Y = 50, sized 750 by
                // 1000.
                PageMarginsPortrait = new RectangleF(PageSettingsPaperSize.Width - p_PageMargins.Height - p_PageMargins.Top,
                                                     p_PageMargins.Left,
                                                     p_PageMargins.Size.Height,
                                                     p_PageMargins.Size.Width);
                PageMarginsLandscape = new RectangleF(p_PageMargins.Left,
                                                      p_PageMargins.Top,
                                                      p_PageMargins.Size.Width,
                                                      p_PageMargins.Size.Height);
            }
            else
            {
                PageMarginsPortrait = new RectangleF(p_PageMargins.Left,
                                                     p_PageMargins.Top,
                                                     p_PageMargins.Size.Width,
                                                     p_PageMargins.Size.Height);
                // Example: paper height 1100 and margins Top 40, Height 1010 (Bottom 1050) give a
                // landscape rectangle at X = 1100 - 1050 = 50, Y = margins Left, with width and
                // height swapped.
                PageMarginsLandscape = new RectangleF(PageSettingsPaperSize.Height - p_PageMargins.Bottom,
                                                      p_PageMargins.Left,
                                                      p_PageMargins.Size.Height,
                                                      p_PageMargins.Size.Width);
            }
            // The width left after the indent is halved. Column 1 starts after the indent and
            // column 2 ends at the right edge, so the two touch with no gap. Example: Left 50,
            // Width 700, xOffset 20 give tempWidth 680, column 1 from 70 to 410, and column 2 from
            // 410 to 750.
            float tempWidth = PageMarginsLandscape.Width - xOffset;
            Column1MarginsLandscape = new RectangleF(PageMarginsLandscape.Left + xOffset,
                                                     PageMarginsLandscape.Top,
                                                     tempWidth / 2,
                                                     PageMarginsLandscape.Height);
            Column2MarginsLandscape = new RectangleF(PageMarginsLandscape.Right - tempWidth / 2,
                                                     PageMarginsLandscape.Top,
                                                     tempWidth / 2,
                                                     PageMarginsLandscape.Height);

            tempWidth = PageMarginsPortrait.Width - xOffset;
            Column1MarginsPortrait = new RectangleF(PageMarginsPortrait.Left + xOffset,
                                                    PageMarginsPortrait.Top,
                                                    tempWidth / 2,
                                                    PageMarginsPortrait.Height);
            Column2MarginsPortrait = new RectangleF(PageMarginsPortrait.Right - tempWidth / 2,
                                                    PageMarginsPortrait.Top,
                                                    tempWidth / 2,
                                                    PageMarginsPortrait.Height);

            // Every start position is the top-left corner of its rectangle; the page positions
            // have no indent yet, and PrepareHeaderAndFooter adds it later.
            Column1PositionLandscape = new PointF(Column1MarginsLandscape.Left,
                                                  Column1MarginsLandscape.Top);
            Column2PositionLandscape = new PointF(Column2MarginsLandscape.Left,
                                                  Column2MarginsLandscape.Top);
            PagePositionLandscape = new PointF(PageMarginsLandscape.Left,
                                               PageMarginsLandscape.Top);

            Column1PositionPortrait = new PointF(Column1MarginsPortrait.Left,
                                                 Column1MarginsPortrait.Top);
            Column2PositionPortrait = new PointF(Column2MarginsPortrait.Left,
                                                 Column2MarginsPortrait.Top);
            PagePositionPortrait = new PointF(PageMarginsPortrait.Left,
                                              PageMarginsPortrait.Top);
            // The results travel only through the out parameters; the input margins come back as
            // they were passed.
            return p_PageMargins;
        }

        /// <summary>
        /// Moves headers and footers to the appropriate location in PageLines.
        /// </summary>
        /// <param name="grfx"> </param>
        internal void FillOrientation(Graphics grfx)
        {
            // This fills OrientationArray for every page, which the loop below reads, so it must
            // come first.
            m_PageLines.FillOrientation(PageSettingsLandscape, PageSettingsPaperSize, ScalingFactor);
            for (int copyPage = 0; copyPage < m_PageLines.PageCount; copyPage++)
            {
                // Any orientation other than Landscape receives the portrait frame.
                var orientation = (Orientation)m_PageLines.OrientationArray[copyPage];
                if (orientation == Orientation.Landscape)
                {
                    CopyFrameElementsToPage(copyPage, m_PageLinesLandscape, grfx);
                }
                else
                {
                    CopyFrameElementsToPage(copyPage, m_PageLinesPortrait, grfx);
                }
            }
        }
        /// <summary>
        /// Takes the text and renders it to a collection of RenderResultText elements, splitting the lines into fixed
        /// width chunks
        /// </summary>
        /// <param name="p_grfx">The graphics device with the matching definition of physical attributes</param>
        /// <param name="p_Text">The text to be printed in printable shape</param>
        /// <param name="p_Font">The font to use when printing</param>
        /// <param name="width">The width of the text window</param>
        /// <param name="maxWidthUsed">[out]The maximum witdh the longest line uses</param>
        /// <param name="numberOfBreaksInserted">[out]The number of line breaks that had to be inserted into the text to make it fit</param>
        /// <returns>Text, splitted in rendering elements (strings that fit into a line)</returns>
        internal static ArrayList SplitTextIntoLines ( Graphics p_grfx, string p_Text, Font p_Font, float width,
                                                       ref float maxWidthUsed, ref int numberOfBreaksInserted)
        {
            maxWidthUsed = 0;
            // Both CRLF and LFCR collapse to one LF, so such a pair splits once instead of
            // producing an extra empty line; "a\r\nb" becomes "a" and "b". A null p_Text throws
            // here.
            string text = p_Text.Replace("\r\n", "\n").Replace("\n\r", "\n");
            string[] lines = text.Split('\n');
            ArrayList result = new ArrayList();
            // 2 times upper case and one time lower case with Umlaut and underline to get
            // max height of a line
            SizeF lineSize = p_grfx.MeasureString("Äßg_^", p_Font);
            // Convert.ToInt32 rounds the width to the nearest integer. layoutArea is one sample
            // line high, so the character count measured against it covers the first wrapped line
            // of the remaining text.
            lineSize.Width = Convert.ToInt32(width);
            SizeF layoutArea = lineSize;
            numberOfBreaksInserted = 0;
            foreach ( string lineParagraph in lines )
            {
                string line = lineParagraph.TrimEnd();
                // A blank or whitespace-only paragraph becomes a single space, so it still yields
                // one result entry rather than an empty string.
                if ( line.Length == 0 )
                {
                    line = " ";
                }
                int pcharsFitted = 0;
                int plinesFilled = 0;
                string word = line;
                do
                {
                    // The fitted characters of the remaining text form one output line, and the
                    // rest is measured again on the next pass. Example: for "alpha beta gamma", if
                    // "alpha beta " fits, that chunk is added, "gamma" remains, and one break is
                    // counted.
                    lineSize = p_grfx.MeasureString(word, p_Font, layoutArea, RenderResultText.StringFormatWordBreak, out pcharsFitted, out plinesFilled);
                    string formattedLine = word.Substring(0, pcharsFitted);

                    result.Add(formattedLine);
                    // The width is measured again on the chunk alone, bounded by the size returned
                    // from the wrapping measurement.
                    lineSize = p_grfx.MeasureString(formattedLine, p_Font, lineSize);
                    if ( lineSize.Width > maxWidthUsed )
                    {
                        // The stored width is a whole number one above the truncated measurement;
                        // for example, 123.4 becomes 124.
                        maxWidthUsed = (int) (lineSize.Width + 1);// Rundungsfehler verringert das Ergebnis um 1
                    }
                    // Trimming also drops the whitespace at the wrap point, so the next line does
                    // not start with a space.
                    word = word.Substring(pcharsFitted).Trim();
                    if ( word.Length > 0 )
                    {
                        numberOfBreaksInserted++; // No count for break, instead count for inserted break!
                    }
                } while ( word.Length > 0 );
            }
            return result;
        }
        #endregion internal methods
        #region private methods
        #region initialization and setup
        /// <summary>
        /// Builds the header frame for one orientation. It places a band at the top of the margins,
        /// an optional customer logo at the top right, the style manager's logo, title and
        /// header-title lines, three header texts aligned to the band's bottom, the print date/time
        /// parts, and the page-of-pages text. The header is appended to the given page array at
        /// pageNumber and returned, and pagePosition is left under it at the left margin.
        /// </summary>
        private RenderResultHeader RenderPortraitHeader ( ref EventInteger pageNumber,
                                                          Graphics grfx,
                                                          PageLineArray pageLines,
                                                          RectangleF pageMargins,
                                                          ref PointF pagePosition )
        {
            string[] printDateTimeText = PrintDateTimeText;
            pagePosition.X = pageMargins.Left + GetTabStopOffset(1);
            // The band starts 240 * 100/254 ≈ 94.5 units high, and the logo gap is ≈ 7.87 units;
            // IncreaseHeight can enlarge the band further below.
            const float headerHeight = 240 * (100f/ 254);
            const float gapBetweenLogo = 20f * (100f/254f);
            RectangleF pageHeaderRectangle = new RectangleF( pageMargins.Left,
                                                             pageMargins.Top,
                                                             pageMargins.Width,
                                                             headerHeight);
            RenderResultHeader header = new RenderResultHeader(pageHeaderRectangle, m_StyleManager.HeaderBackGound);
            // After the header goes into the caller's array, the parameter is pointed at a fresh
            // PageLineArray. Because pageLines is passed by value, the caller's array is
            // unaffected, and any elements the RenderImage and RenderText calls below add go into
            // this scratch array; the header keeps them in its own properties instead.
            pageLines.Append(pageNumber.ToInt(), header);
            pageLines = new PageLineArray();

            // Every header text is measured against one third of the band's width.
            float oneColumnWidth = pageHeaderRectangle.Width / 3;

            SizeF textSize = grfx.MeasureString(Document.Title, m_HeaderFont, Convert.ToInt32(oneColumnWidth), RenderResultText.StringFormatWordBreak);
            // The accented sample sets the line height reserved for the header title, and "Test"
            // gives the single-line height used as the unit for the caps below.
            SizeF headerTitleSize = grfx.MeasureString("QpqzßÄÖÜ", m_HeaderFont, Convert.ToInt32(oneColumnWidth), RenderResultText.StringFormatWordBreak);
            var tabPrintSize = grfx.MeasureString("Test", m_HeaderFont, Convert.ToInt32(oneColumnWidth), RenderResultText.StringFormatWordBreak);
            SizeF headerLeftSize = grfx.MeasureString(Document.HeaderTextLeft, m_HeaderFont, Convert.ToInt32(oneColumnWidth), RenderResultText.StringFormatWordBreak);
            // The left, center and right header texts are capped at two lines' height.
            float maxLines = tabPrintSize.Height * 2;
            if ( headerLeftSize.Height > maxLines )
                headerLeftSize.Height = maxLines;
            // at least one tab print!!!!
            bool sizeSetToAtLeastOneLine = !(Document.HeaderTextLeft.LastIndexOfAny(" \t\n".ToCharArray()) == -1);
            // Text with no space, tab or newline, including an empty string, gets exactly one line
            // height, whatever it measured; a null text throws here.
            if ( !sizeSetToAtLeastOneLine )
                headerLeftSize.Height = tabPrintSize.Height;

            SizeF headerCenterSize = grfx.MeasureString(Document.HeaderTextCenter, m_HeaderFont, Convert.ToInt32(oneColumnWidth), RenderResultText.StringFormatWordBreak);
            if (headerCenterSize.Height > maxLines)
                headerCenterSize.Height = maxLines;
            sizeSetToAtLeastOneLine = !(Document.HeaderTextCenter.LastIndexOfAny(" \t\n".ToCharArray()) == -1);
            if ( !sizeSetToAtLeastOneLine )
                headerCenterSize.Height = tabPrintSize.Height;

            SizeF headerRightSize = grfx.MeasureString(Document.HeaderTextRight, m_HeaderFont, Convert.ToInt32(oneColumnWidth), RenderResultText.StringFormatWordBreak);
            if (headerRightSize.Height > maxLines)
                headerRightSize.Height = maxLines;
            sizeSetToAtLeastOneLine = !(Document.HeaderTextRight.LastIndexOfAny(" \t\n".ToCharArray()) == -1);
            if ( !sizeSetToAtLeastOneLine )
                headerRightSize.Height = tabPrintSize.Height;

            SizeF pageOfPagesSize = grfx.MeasureString(Document.PageOfPagesFormat, m_HeaderFont, Convert.ToInt32(oneColumnWidth), RenderResultText.StringFormatWordBreak);
            SizeF printDateTimeSize = new SizeF(0, 0);
            var printDateTimeTextWidths = new SizeF[printDateTimeText.Length];
            for ( var i = 0; i < printDateTimeText.Length; i++ )
            {
                printDateTimeTextWidths[i] = grfx.MeasureString(printDateTimeText[i], m_HeaderFont, Convert.ToInt32(oneColumnWidth), RenderResultText.StringFormatWordBreak);
                // Each date/time part is widened to the first tab stop at least as wide as its
                // text, so consecutive parts line up on tab stops. With tab stops at 50, 100 and
                // 150, a part 120 wide becomes 150. The widths are summed and the tallest height
                // is kept.
                int zeroOffset = 1;
                while ( GetTabStopOffset(zeroOffset) < printDateTimeTextWidths[i].Width )
                    zeroOffset++;
                printDateTimeTextWidths[i].Width = GetTabStopOffset(zeroOffset);
                printDateTimeSize.Height = Math.Max(printDateTimeSize.Height, printDateTimeTextWidths[i].Height);
                printDateTimeSize.Width += printDateTimeTextWidths[i].Width;
            }
            if ( Document.Logo != null )
            {
                // The logo frame is the right-most fifth of the margin width and the top tenth of
                // its height.
                var imageFrame = new RectangleF(pageMargins.Right - pageMargins.Width / 5,
                                                pageMargins.Top,
                                                pageMargins.Width / 5,
                                                pageMargins.Height / 10);
                // The logo keeps its natural size unless it is wider or taller than the frame, in
                // which case it is scaled down proportionally.
                Zoom z = Zoom.ClipOnPage;
                if ( Document.Logo.Image.Width > (pageMargins.Width / 5) || Document.Logo.Image.Height > (pageMargins.Height / 10) )
                {
                    z = Zoom.FitIntoPageProportional;
                }
                // RenderImage moves the position passed by ref; saving and restoring it keeps the
                // logo from shifting the text flow.
                float saveX = pagePosition.X;
                float saveY = pagePosition.Y;
                header.CustomerLogo = RenderImage(ref m_pageNumber, ref pageLines, grfx,
                  imageFrame, ref pagePosition, Document.Logo.Image, z,
                  HorizontalAlignment.Right, true, null);
                // This moves the logo one gap in from the right edge and one gap down from the
                // top.
                header.CustomerLogo.Offset(-gapBetweenLogo, gapBetweenLogo);
                pagePosition.X = saveX;
                pagePosition.Y = saveY;
            }

            pagePosition.Y += gapBetweenLogo;

            if ( m_StyleManager.SiemensLogo != null )
            {
                // The frame runs from the current position to the right margin and is 20 units
                // high, with the image scaled proportionally and aligned left.
                header.SiemensLogo = RenderImage(ref m_pageNumber, ref pageLines, grfx,
                  new RectangleF(pagePosition.X, pagePosition.Y, (pageMargins.Right - pagePosition.X), 20), ref pagePosition,
                  m_StyleManager.SiemensLogo, Zoom.FitIntoPageProportional, HorizontalAlignment.Left, true,
                  null);
            }
            // Y is chosen so the title, header title and date/time row, stacked, end at the band's
            // bottom. Example: a bottom of 134.5 with heights 15, 15 and 14 gives Y = 90.5.
            pagePosition.Y = header.PageHeaderArea.Rectangle.Bottom - (textSize.Height + headerTitleSize.Height + printDateTimeSize.Height);

            // If the customer logo reaches below the top of the date/time row, the header is grown
            // by that overlap and the text start moves down by the same amount. Example: a bottom
            // of 134.5 and a row height of 14 put the row top at 120.5, so a logo ending at 125
            // grows the header by 4.5.
            if ( header.CustomerLogo != null && header.PageHeaderArea.Rectangle.Bottom - printDateTimeSize.Height < header.CustomerLogo.Rectangle.Bottom )
            {
                float newHeightOffset = header.CustomerLogo.Rectangle.Bottom - (header.PageHeaderArea.Rectangle.Bottom - printDateTimeSize.Height);
                header.IncreaseHeight(newHeightOffset);
                pagePosition.Y += newHeightOffset;
            }
            // The title runs to one gap before the right margin, minus the logo's width when the
            // logo extends below the title's top.
            float textWidth = pageMargins.Right - pagePosition.X - gapBetweenLogo;

            if ( header.CustomerLogo != null && header.CustomerLogo.Rectangle.Bottom > pagePosition.Y )
            {
                textWidth -= header.CustomerLogo.Rectangle.Width;
            }
            header.DocumentTitle = new RenderResultText(new RectangleF(pagePosition.X, pagePosition.Y,
                textWidth, textSize.Height), Document.Title, m_HeaderFont, StringAlignment.Near);
            textWidth = pageMargins.Right - pagePosition.X - gapBetweenLogo;
            if ( header.CustomerLogo != null && header.CustomerLogo.Rectangle.Bottom > pagePosition.Y )
            {
                textWidth -= header.CustomerLogo.Rectangle.Width;
            }
            pagePosition.Y = header.DocumentTitle.Rectangle.Bottom;
            // The header title is created with empty text and reserves one sample-line height
            // directly under the document title.
            header.HeaderTitle = new RenderResultText(new RectangleF(pagePosition.X, pagePosition.Y,
                textWidth, headerTitleSize.Height), "", m_HeaderFont, StringAlignment.Near);

            // The three header texts are bottom-aligned to the band. Left starts at the indented
            // X, and right ends at the band's right edge.
            pagePosition.Y = header.PageHeaderArea.Rectangle.Bottom - headerLeftSize.Height;
            header.HeaderTextLeft = new RenderResultText(new RectangleF( pagePosition.X, pagePosition.Y,
                headerLeftSize.Width, headerLeftSize.Height), Document.HeaderTextLeft, m_HeaderFont, StringAlignment.Near);

            pagePosition.Y = header.PageHeaderArea.Rectangle.Bottom - headerCenterSize.Height;
            // Center is placed half the band width from the indented X, minus half its own width,
            // with integer shifts truncating. Example: a band 750 wide and text 101 wide give 70 +
            // 375 - 50 = 395.
            header.HeaderTextCenter = new RenderResultText(new RectangleF
                ( pagePosition.X + ((int)pageHeaderRectangle.Width >> 1) - ((int)headerCenterSize.Width >> 1), pagePosition.Y,
                headerCenterSize.Width, headerCenterSize.Height), Document.HeaderTextCenter, m_HeaderFont, StringAlignment.Near);

            pagePosition.Y = header.PageHeaderArea.Rectangle.Bottom - headerRightSize.Height;
            header.HeaderTextRight = new RenderResultText(new RectangleF
                (pageHeaderRectangle.Right - headerRightSize.Width, pagePosition.Y,
                headerRightSize.Width, headerRightSize.Height), Document.HeaderTextRight, m_HeaderFont, StringAlignment.Near);

            float maxHeight = 0;
            // If any of the three texts needs more than one line (at most two after capping), the
            // band grows by one line height.
            float headerMaxWith = Math.Max(headerLeftSize.Height, Math.Max(headerCenterSize.Height, headerRightSize.Height));
            if ( headerMaxWith > tabPrintSize.Height )
            {
                maxHeight = tabPrintSize.Height;
                header.IncreaseHeight(maxHeight);
            }

            // The three texts are placed again, measured from the band's bottom after the possible
            // growth, replacing the first placement.
            pagePosition.Y = header.PageHeaderArea.Rectangle.Bottom - headerLeftSize.Height;
            header.HeaderTextLeft = new RenderResultText(new RectangleF( pagePosition.X, pagePosition.Y,
                headerLeftSize.Width, headerLeftSize.Height), Document.HeaderTextLeft, m_HeaderFont, StringAlignment.Near);

            pagePosition.Y = header.PageHeaderArea.Rectangle.Bottom - headerCenterSize.Height;
            header.HeaderTextCenter = new RenderResultText(new RectangleF
                ( pagePosition.X + ((int)pageHeaderRectangle.Width >> 1) - ((int)headerCenterSize.Width >> 1), pagePosition.Y,
                headerCenterSize.Width, headerCenterSize.Height), Document.HeaderTextCenter, m_HeaderFont, StringAlignment.Near);

            pagePosition.Y = header.PageHeaderArea.Rectangle.Bottom - headerRightSize.Height;
            header.HeaderTextRight = new RenderResultText(new RectangleF
                (pageHeaderRectangle.Right - headerRightSize.Width, pagePosition.Y,
                headerRightSize.Width, headerRightSize.Height), Document.HeaderTextRight, m_HeaderFont, StringAlignment.Near);

            // The date/time row starts under the header title; the element list is cleared first,
            // so a repeated build does not pile up parts.
            pagePosition.Y = header.HeaderTitle.Rectangle.Bottom;
            header.PrintDateTimeElements.Clear();
            var pos = new PointF(pagePosition.X, pagePosition.Y);

            for ( var i = 0; i < printDateTimeText.Length; i++ )
            {
                header.PrintDateTimeElements.Add( RenderText ( ref m_pageNumber, ref pageLines, grfx,
                  new RectangleF(pagePosition, printDateTimeTextWidths[i]), ref pos,
                  printDateTimeText[i], m_HeaderFont, StringAlignment.Near) );
                // The next part's position starts at the right edge of the part just rendered, so
                // the parts run left to right across the row.
                pos = new PointF(header.PrintDateTimeElements[i].Rectangle.Right, pagePosition.Y);
            }

            pagePosition.Y = header.PageHeaderArea.Rectangle.Bottom - pageOfPagesSize.Height;
            // Page-of-pages fills the space from the end of the date/time row to one gap before
            // the right margin, right-aligned. Example: right margin 800, X 70, row width 300 and
            // gap 7.87 give width 422.13, starting at 370.
            float pageOfPagesWidth = pageMargins.Right - pagePosition.X - printDateTimeSize.Width - gapBetweenLogo;
            header.PageOfPages = new RenderResultText(new RectangleF
              (pageMargins.Right - pageOfPagesWidth - gapBetweenLogo, pagePosition.Y,
              pageOfPagesWidth, pageOfPagesSize.Height), Document.PageOfPagesFormat, m_HeaderFont, StringAlignment.Far);

            // The caller gets the position under the finished header, at the unindented left
            // margin.
            pagePosition.Y = header.Rectangle.Bottom;
            pagePosition.X = pageMargins.Left;
            return header;
        }

        /// <summary>
        /// Builds the footer frame: a band ending one gap above the margin bottom, three footer
        /// texts in thirds aligned to its bottom, and an arrow image right-aligned across the band.
        /// Like the header, it is appended to the caller's array at pageNumber and is followed by a
        /// scratch page array for the image render.
        /// </summary>
        private RenderResultFooter RenderPortraitFooter ( ref EventInteger pageNumber,
                                                          Graphics grfx,
                                                          PageLineArray pageLines,
                                                          RectangleF pageMargins,
                                                          ref PointF pagePosition )
        {
            pagePosition.X = pageMargins.Left + GetTabStopOffset(1);
            // The band is 60 * 100/254 ≈ 23.6 units high, and the gap is ≈ 7.87 units.
            const float footerHeight = 60 * (100f / 254);
            const float logoGap = 20f * (100f / 254f);
            // Example: a margin bottom of 1050 puts the band from about 1018.5 to 1042.1.
            RectangleF pageFooterRectangle = new RectangleF(
                pageMargins.Left,
                pageMargins.Bottom - footerHeight - logoGap,
                pageMargins.Width,
                footerHeight);
            var footer = new RenderResultFooter(pageFooterRectangle, m_StyleManager.HeaderBackGound);
            // As in the header, the parameter is switched to a scratch array afterwards, so the
            // arrow image rendered below does not land in the caller's array.
            pageLines.Append(pageNumber.ToInt(), footer);
            pageLines = new PageLineArray();
            float overalwidth = pageFooterRectangle.Width;
            float oneColumnWidth = overalwidth / 3;
            // we may only use a one column height
            SizeF footerLeftSize = grfx.MeasureString(Document.FooterTextLeft, m_HeaderFont,
                Convert.ToInt32(oneColumnWidth), RenderResultText.StringFormatWordBreak);
            SizeF footerCenterSize = grfx.MeasureString(Document.FooterTextCenter, m_HeaderFont,
                Convert.ToInt32(oneColumnWidth), RenderResultText.StringFormatWordBreak);
            SizeF footerRightSize = grfx.MeasureString(Document.FooterTextRight, m_HeaderFont,
                Convert.ToInt32(oneColumnWidth), RenderResultText.StringFormatWordBreak);

            pagePosition.Y += logoGap;

            // The left and center texts are bottom-aligned, with center starting one column width
            // to the right of the left text.
            pagePosition.Y = footer.PageFooterArea.Rectangle.Bottom - footerLeftSize.Height;
            footer.FooterTextLeft = new RenderResultText(new RectangleF(pagePosition.X, pagePosition.Y,
                oneColumnWidth, footerLeftSize.Height), Document.FooterTextLeft, m_HeaderFont, StringAlignment.Near);
            pagePosition.Y = footer.PageFooterArea.Rectangle.Bottom - footerCenterSize.Height;
            footer.FooterTextCenter = new RenderResultText(
                new RectangleF(pagePosition.X + oneColumnWidth, pagePosition.Y, oneColumnWidth, footerCenterSize.Height),
                Document.FooterTextCenter, m_HeaderFont, StringAlignment.Near);
            Image img;
            // The white arrow is chosen when any of the three footer texts is non-empty, and the
            // plain arrow when all are null or empty.
            if ( !string.IsNullOrEmpty(Document.FooterTextLeft) || !string.IsNullOrEmpty(Document.FooterTextCenter) ||
                !string.IsNullOrEmpty(Document.FooterTextRight) )
            {
                img = PrintManager.FooterArrowWhite;
                footer.FooterTextRight = new RenderResultText(new RectangleF(pageFooterRectangle.Right - img.Width - footerRightSize.Width,
                                                                               pagePosition.Y, oneColumnWidth,
                                                                               footerRightSize.Height),
                                                                Document.FooterTextRight, m_HeaderFont,
                                                                StringAlignment.Near);
            }
            else
            {
                img = PrintManager.FooterArrow;
                footer.FooterTextRight = new RenderResultText(new RectangleF(pageFooterRectangle.Right - img.Width - footerRightSize.Width, pagePosition.Y, oneColumnWidth, footerRightSize.Height),
                                                                Document.FooterTextRight, m_HeaderFont,
                                                                StringAlignment.Near );
            }
            // The right text is placed so that its measured width ends one first-tab-stop offset
            // before the footer's right edge, bottom-aligned like the others.
            pagePosition.Y = footer.PageFooterArea.Rectangle.Bottom - footerRightSize.Height;
            footer.FooterTextRight = new RenderResultText(new RectangleF
                (pageFooterRectangle.Right - footerRightSize.Width - GetTabStopOffset(1), pagePosition.Y,
                oneColumnWidth, footerRightSize.Height), Document.FooterTextRight, m_HeaderFont, StringAlignment.Near);

            // The image frame spans the whole footer band from the left margin; with proportional
            // fit and right alignment, the arrow sits at the band's right end and is stored on the
            // footer.
            pagePosition.X = pageMargins.Right - GetTabStopOffset(1);
            pagePosition.Y = footer.PageFooterArea.Rectangle.Top;
            if ( img != null )
            {
                footer.m_RenderResultImage = RenderImage(ref m_pageNumber, ref pageLines, grfx,
                  new RectangleF(pageMargins.Left, pagePosition.Y, overalwidth, pageFooterRectangle.Height),
                  ref pagePosition, img, Zoom.FitIntoPageProportional, HorizontalAlignment.Right, true, null);
            }
            return footer;
        }
        #endregion methods - initialization and setup
        #endregion private methods - rendering process
    }
}
