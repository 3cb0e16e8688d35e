/*
 * Lays out document items into a PageLineArray of render results for preview or print. RenderArray
 * walks the items and dispatches on each item's data type to render helpers. The helpers measure
 * with the Graphics, append results to the current page, open new pages past the bottom margin and
 * advance the shared positions through ref parameters. Two sets of margins and positions, one per
 * orientation, are swapped on an orientation change by recursing over the remaining items. The
 * LastHeading fields let a heading stranded at a page foot be moved forward and the layout redone.
 * Heading and title helpers pair a pure layout overload with a placing one, and PaginateImage
 * tiles oversized images across pages.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using PdfSharp;
using System.Data;

namespace Siemens.Energy.Printing {
    #region RenderResultPRN
    #region class FormatterPRN
    /// <summary>
    /// Formatter to Preview or ScreenDevice
    /// </summary>
    internal partial class FormatterPRN : DocumentContent, IFormatterToPreviewControl {
        /// <summary>
        /// Lays out arrayDocumentData from startIndex onward. The six primary margin and position
        /// values describe the current orientation, and the six Alternative ones describe the other
        /// orientation. PagePosition is the full-width cursor; the two column cursors hold the
        /// parameter name and value positions and are set to PagePosition.Y after every full-width
        /// item. p_Align applies only to text lines, and disallowMoveToNextPage is passed through
        /// to RenderImage. Layout ends when the items run out, when StopRenderProcess becomes
        /// non-zero, or after the recursive call for an orientation change returns.
        /// </summary>
        private void RenderArray(Graphics grfx, ArrayList arrayDocumentData, Int32 startIndex,
                                 ref PageLineArray p_PageLines, ref EventInteger pageNumber,
                                 ref RectangleF PageMargins, ref RectangleF Column1Margins, ref RectangleF Column2Margins,
                                 ref PointF PagePosition, ref PointF Column1Position, ref PointF Column2Position,
                                 ref RectangleF PageMarginsAlternative, ref RectangleF Column1MarginsAlternative, ref RectangleF Column2MarginsAlternative,
                                 ref PointF PagePositionAlternative, ref PointF Column1PositionAlternative, ref PointF Column2PositionAlternative,
                                 HorizontalAlignment p_Align,
                                 Boolean disallowMoveToNextPage) {
            // The heading tracking fields are reset on every entry, including the recursive entry
            // after an orientation change, so a tracked heading group does not carry across an
            // orientation change.
            LastHeading = null;
            LastPageNumber = 0;
            LastHeadingIndex = 0;
            LastHeadingLevel = 0;
            LastHeadingCount = 0;

            // Gap between paragraphs: half the measured height of a short sample string in the
            // header/footer font, so it scales with that font.
            Single paragraphSpacing = (grfx.MeasureString("Öp", StyleManager.GetHeaderFooterFont(m_StyleManager)).Height / 2.0f);
            // Fixed extra gap placed above a new heading group when it does not start at the top
            // of a page; RenderHeading uses the same value as its minimum heading height.
            Single itemHeight = 23.622047f;

            // currentItem can be set back by the heading check at the end of the body so that
            // items are laid out again.
            for (Int32 currentItem = startIndex; currentItem < arrayDocumentData.Count; ++currentItem) {
                // A non-zero stop flag ends layout early: the last page gets a red cross drawn
                // corner to corner over the page margins and a centred error message at half
                // height, and no later item is rendered.
                if (StopRenderProcess.ToInt() != 0) {
                    pageNumber.Set(p_PageLines.PageCount - 1);
                    RenderFreeLine(ref pageNumber, ref p_PageLines, new PointF(PageMargins.Left, PageMargins.Top), new PointF(PageMargins.Right, PageMargins.Bottom), new Pen(Color.Red, 17.0f));
                    RenderFreeLine(ref pageNumber, ref p_PageLines, new PointF(PageMargins.Left, PageMargins.Bottom), new PointF(PageMargins.Right, PageMargins.Top), new Pen(Color.Red, 17.0f));
                    var p_Position = new PointF(PageMargins.Left, PageMargins.Top + PageMargins.Height / 2.0f);
                    RenderErrorText(ref pageNumber, ref p_PageLines, grfx, PageMargins,
                                    ref p_Position,
                                    "Maximum number of pages exceeded !",
                                    StyleManager.GetFont(m_StyleManager, new DataTypeHeading(1, "")), StringAlignment.Center);
                    return;
                }

                // Helpers can leave the cursor on or past the bottom margin; the next item then
                // starts on a fresh vertical page with all three cursors at the top margin.
                if (PagePosition.Y >= PageMargins.Bottom) {
                    pageNumber.Set(p_PageLines.NewVerticalPage());
                    PagePosition.Y = PageMargins.Top;
                    Column1Position.Y = PageMargins.Top;
                    Column2Position.Y = PageMargins.Top;
                }

                //---------------------------------------------------------------------------------------------------
                #region evaluate data
                // evaluate data
                DataTypeBase currentData = arrayDocumentData[currentItem] as DataTypeBase;
                // Each case advances PagePosition and then copies its Y into both column cursors.
                // A data type with no case renders nothing but still passes through the spacing
                // and heading checks below.
                switch (currentData.GetDataType()) {
                    // box
                    //---------------------------------------------------------------------------------------------------
                    case DataType.Box: {
                            // RenderBox receives all three cursors by ref, and no column sync
                            // follows it here.
                            RenderBox(grfx, (DataTypeBox)currentData, ref p_PageLines, ref pageNumber, ref PageMargins, ref PagePosition, ref Column1Position, ref Column2Position);
                            break;
                        }
                    // line
                    //---------------------------------------------------------------------------------------------------
                    case DataType.Line: {
                            RenderLine(ref pageNumber, ref p_PageLines, PageMargins, ref PagePosition,
                                                   ((DataTypeLine)currentData).Width);
                            // Full-width items only move PagePosition; copying its Y keeps a
                            // following two-column parameter from starting above them.
                            Column1Position.Y = PagePosition.Y;
                            Column2Position.Y = PagePosition.Y;
                            break;
                        }
                    // error line
                    //---------------------------------------------------------------------------------------------------
                    case DataType.ErrorLine: {
                            var dataErrorLine = (DataTypeErrorLine)currentData;
                            RenderErrorText(ref pageNumber, ref p_PageLines, grfx, PageMargins,
                                    ref PagePosition,
                                    dataErrorLine.Text,
                                    StyleManager.GetFont(m_StyleManager, currentData), StringAlignment.Center);
                            Column1Position.Y = PagePosition.Y;
                            Column2Position.Y = PagePosition.Y;
                            break;
                        }
                    // heading
                    //---------------------------------------------------------------------------------------------------
                    case DataType.Heading: {
                            var dataHeading = (DataTypeHeading)currentData;

                            // A heading starts a new group when none is tracked or when its level
                            // is not deeper than the previous heading's, e.g. level 2 after level
                            // 2 or after level 3. A deeper heading while a group is tracked, such
                            // as level 2 after level 1, joins the group and only raises
                            // LastHeadingCount, so the group's first heading, index and page stay
                            // the reference for the heading check.
                            if (LastHeading == null || LastHeadingLevel >= dataHeading.Level) {
                                // The extra itemHeight gap is skipped at the top of a page, so a
                                // heading there gets no blank space above it.
                                if (PagePosition.Y > PageMargins.Top) {
                                    PagePosition.Y += itemHeight;
                                    Column1Position.Y += itemHeight;
                                    Column2Position.Y += itemHeight;
                                }
                                // Page and index are taken before RenderHeading runs; LastHeading
                                // keeps the returned render result so its place on the page can be
                                // compared later.
                                LastPageNumber = pageNumber.ToInt();
                                LastHeadingIndex = currentItem;
                                LastHeading = RenderHeading(ref pageNumber, ref p_PageLines, grfx, PageMargins, ref PagePosition, dataHeading);
                                LastHeadingCount = 1;
                            } else {
                                RenderHeading(ref pageNumber, ref p_PageLines, grfx, PageMargins, ref PagePosition, dataHeading);
                                ++LastHeadingCount;
                            }
                            // The level is updated for grouped headings too, so a run 1, 2, 3
                            // forms one group while 1, 2, 2 starts a new group at the second 2.
                            LastHeadingLevel = dataHeading.Level;
                            Column1Position.Y = PagePosition.Y;
                            Column2Position.Y = PagePosition.Y;
                            break;
                        }
                    // index
                    //---------------------------------------------------------------------------------------------------
                    case DataType.Index: {
                            // The index is laid out across the page margins with the first tab
                            // stop as its offset and the document's three list titles.
                            m_Index.RenderIndex(ref pageNumber, ref p_PageLines,
                                                grfx, PageMargins, ref PagePosition,
                                                GetTabStopOffset(1),
                                                Document.TableOfContentsTitle, Document.ListOfTablesTitle, Document.ListOfImagesTitle);
                            Column1Position.Y = PagePosition.Y;
                            Column2Position.Y = PagePosition.Y;
                            break;
                        }
                    // newpage
                    //---------------------------------------------------------------------------------------------------
                    case DataType.NewPage: {
                            // Orientation.Current and Orientation.Default are resolved first, to
                            // the orientation in use and to the printer's orientation, so the
                            // comparison below works on a concrete value.
                            Orientation nextOrientation = ((DataTypeNewPage)currentData).NextOrientation;
                            if (nextOrientation == Orientation.Current) {
                                nextOrientation = m_OrientationCurrent;
                            }
                            if (nextOrientation == Orientation.Default) {
                                nextOrientation = m_OrientationPrinter;
                            }
                            // Same orientation: a page break only if something is already on this
                            // page, so a NewPage item at the top of a page adds no blank page.
                            if (nextOrientation == m_OrientationCurrent) {
                                if (PagePosition.Y > PageMargins.Top) {
                                    pageNumber.Set(p_PageLines.NewVerticalPage());
                                    PagePosition.Y = PageMargins.Top;
                                    Column1Position.Y = PageMargins.Top;
                                    Column2Position.Y = PageMargins.Top;
                                }
                            } else {
                                // The RenderResultOrientationChange built here carries the new
                                // orientation, the landscape and paper size page settings and the
                                // scaling factor.
                                RenderResultOrientationChange orientationRenderResult = null;
                                if ((m_OrientationCurrent == Orientation.Portrait)
                                    && (nextOrientation == Orientation.Landscape)) {
                                    orientationRenderResult = new RenderResultOrientationChange(nextOrientation, PageSettingsLandscape, PageSettingsPaperSize, ScalingFactor);
                                } else {
                                    orientationRenderResult = new RenderResultOrientationChange(nextOrientation, PageSettingsLandscape, PageSettingsPaperSize, ScalingFactor);
                                }
                                // m_OrientationCurrent is updated before recursing, so later
                                // NewPage items compare against the new orientation.
                                m_OrientationCurrent = nextOrientation;
                                // A new page is opened unless the cursor sits at the top of page
                                // 1, so an orientation change before any content reuses the first
                                // page.
                                if (PagePosition.Y > PageMargins.Top || pageNumber.ToInt() > 1) {
                                    pageNumber.Set(p_PageLines.NewVerticalPage());
                                }
                                // The marker is appended to the page the new orientation starts
                                // on, ahead of anything the recursive call lays out there.
                                p_PageLines.Append(pageNumber.ToInt(), orientationRenderResult);
                                PagePosition.Y = PageMargins.Top;
                                Column1Position.Y = PageMargins.Top;
                                Column2Position.Y = PageMargins.Top;
                                // The alternative cursors are reset too, because they become the
                                // primary cursors of the recursive call.
                                PagePositionAlternative.Y = PageMarginsAlternative.Top;
                                Column1PositionAlternative.Y = PageMarginsAlternative.Top;
                                Column2PositionAlternative.Y = PageMarginsAlternative.Top;
                                // continue loops
                                RenderArray(grfx, arrayDocumentData, currentItem + 1,
                                            ref p_PageLines, ref pageNumber,
                                            ref PageMarginsAlternative, ref Column1MarginsAlternative, ref Column2MarginsAlternative,
                                            ref PagePositionAlternative, ref Column1PositionAlternative, ref Column2PositionAlternative,
                                            ref PageMargins, ref Column1Margins, ref Column2Margins,
                                            ref PagePosition, ref Column1Position, ref Column2Position,
                                            p_Align,
                                            disallowMoveToNextPage);
                                // The recursive call has laid out every item after the NewPage
                                // with the margin and cursor sets swapped, so this frame returns
                                // instead of continuing its loop, which would render those items a
                                // second time.
                                return;
                            }
                            break;
                        }
                    // parameter
                    //---------------------------------------------------------------------------------------------------
                    case DataType.Parameter:
                    case DataType.Parameter1:
                    case DataType.Parameter2: {
                            var dataParameter = (DataTypeParameter)currentData;
                            // Name and value are laid out side by side in the two column
                            // rectangles, each advancing its own column cursor.
                            RenderParameter(ref pageNumber, ref p_PageLines, grfx, Column1Margins, ref Column1Position, dataParameter.ParameterText, Column2Margins, ref Column2Position, dataParameter.ValueText, StyleManager.GetFont(m_StyleManager, currentData));
                            // The next item starts below the taller column: if the name wraps to
                            // end at Y 130 and the value ends at Y 110, all three cursors move to
                            // 130.
                            PagePosition.Y = Math.Max(Column1Position.Y, Column2Position.Y);
                            Column1Position.Y = PagePosition.Y;
                            Column2Position.Y = PagePosition.Y;
                            break;
                        }
                    // array
                    //---------------------------------------------------------------------------------------------------
                    case DataType.Array: {
                            var dataArray = (DataTypeArray)currentData;
                            // Data is indexed [column, row]: row 0 holds the column names and rows
                            // 1 onward the cell values, so a 3 by 4 array becomes a table of three
                            // string columns and three rows.
                            var data = new DataTable(dataArray.Title);
                            for (var x = 0; x < dataArray.Data.GetLength(0); ++x) {
                                data.Columns.Add(dataArray.Data[x, 0], typeof(String));
                            }
                            for (var y = 1; y < dataArray.Data.GetLength(1); ++y) {
                                var row = data.NewRow();
                                for (var x = 0; x < dataArray.Data.GetLength(0); ++x) {
                                    row[x] = dataArray.Data[x, y];
                                }
                                data.Rows.Add(row);
                            }
                            // An array gets a table number only when the document has a
                            // list-of-tables title and the array itself has a title; otherwise the
                            // number stays empty.
                            var tableNumber = "";
                            if (Document.ListOfTablesTitle?.Length > 0 && dataArray.Title?.Length > 0) {
                                tableNumber = string.Format(Document.TableTitlePrefix, m_Index.GetTableNumber(dataArray), FormatterHelper.dataCulture);
                            }
                            var dataTable = new DataTypeTable(data);
                            // PagePosition is passed to RenderTable by ref, so its X is saved here
                            // and restored afterwards while the new Y is kept.
                            Single currentX = PagePosition.X;
                            RenderResultTableTitle renderTitle = RenderTable(ref pageNumber, ref p_PageLines, grfx, PageMargins, ref PagePosition, dataTable, tableNumber);
                            // The array enters the index only when RenderTable returns a title
                            // result, registered with the page number current after the table.
                            if (renderTitle != null) {
                                m_Index.Add(dataArray, renderTitle, pageNumber.ToInt());
                            }
                            Column1Position.Y = PagePosition.Y;
                            Column2Position.Y = PagePosition.Y;
                            PagePosition.X = currentX;
                            break;
                        }
                    // table
                    //---------------------------------------------------------------------------------------------------
                    case DataType.Table: {
                            var dataTable = (DataTypeTable)currentData;
                            Single currentX = PagePosition.X;
                            var tableNumber = "";
                            // A table is numbered whenever the document has a list-of-tables
                            // title, whether or not the table has a title of its own.
                            if (Document.ListOfTablesTitle?.Length > 0) {
                                tableNumber = string.Format(Document.TableTitlePrefix, m_Index.GetTableNumber(dataTable), FormatterHelper.dataCulture);
                            }
                            var renderTitle = RenderTable(ref pageNumber, ref p_PageLines, grfx, PageMargins, ref PagePosition, dataTable, tableNumber);
                            if (renderTitle != null) {
                                m_Index.Add(dataTable, renderTitle, pageNumber.ToInt());
                            }
                            Column1Position.Y = PagePosition.Y;
                            Column2Position.Y = PagePosition.Y;
                            PagePosition.X = currentX;
                            break;
                        }
                    // image
                    //---------------------------------------------------------------------------------------------------
                    case DataType.Image: {
                            var dataImage = (DataTypeImage)currentData;
                            RenderResultImageTitle renderTitle = null;
                            // The image number is requested from the index for every image, but it
                            // is only shown when the image has a title.
                            var imageNumber = string.Format(Document.ImageTitlePrefix, m_Index.GetImageNumber(dataImage), FormatterHelper.dataCulture);
                            if (dataImage.Title?.Length > 0) {
                                renderTitle = RenderImageTitle(ref pageNumber, ref p_PageLines, grfx, PageMargins, ref PagePosition, dataImage, imageNumber);
                            }
                            // The title, if any, is placed first and then handed to RenderImage
                            // together with disallowMoveToNextPage.
                            RenderImage(ref pageNumber, ref p_PageLines, grfx, PageMargins, ref PagePosition, (DataTypeImage)currentData, disallowMoveToNextPage, renderTitle);
                            if (renderTitle != null) {
                                // The index entry uses the page the title object is on, looked up
                                // in p_PageLines, instead of pageNumber, which after RenderImage
                                // can refer to a later page the image ran onto.
                                m_Index.Add(dataImage, renderTitle, p_PageLines.GetPageNumber(renderTitle));
                            }
                            Column1Position.Y = PagePosition.Y;
                            Column2Position.Y = PagePosition.Y;
                            break;
                        }
                    // textLine
                    //---------------------------------------------------------------------------------------------------
                    case DataType.TextLine:
                    case DataType.TextLine1:
                    case DataType.TextLine2: {
                            // Each '\n'-separated piece is laid out as its own text run through
                            // the shared ref cursor, in the item's style font.
                            var strings = ((DataTypeTextLine)currentData).Text.Split(new Char[] { '\n' });
                            foreach (var textString in strings) {
                                // p_Align maps Left, Center and Right to the Near, Center and Far
                                // string alignments, and is the same for every text line in this
                                // call.
                                switch (p_Align) {
                                    case HorizontalAlignment.Left:
                                        RenderText(ref pageNumber, ref p_PageLines, grfx,
                                                            PageMargins,
                                                            ref PagePosition,
                                                            textString,
                                                            StyleManager.GetFont(m_StyleManager, currentData),
                                                            StringAlignment.Near);
                                        break;
                                    case HorizontalAlignment.Center:
                                        RenderText(ref pageNumber, ref p_PageLines, grfx,
                                                                PageMargins,
                                                                ref PagePosition,
                                                                textString,
                                                                StyleManager.GetFont(m_StyleManager, currentData),
                                                                StringAlignment.Center);
                                        break;
                                    case HorizontalAlignment.Right:
                                        RenderText(ref pageNumber, ref p_PageLines, grfx,
                                                                PageMargins,
                                                                ref PagePosition,
                                                                textString,
                                                                StyleManager.GetFont(m_StyleManager, currentData),
                                                                StringAlignment.Far);
                                        break;
                                }
                                Column1Position.Y = PagePosition.Y;
                                Column2Position.Y = PagePosition.Y;
                            }
                            break;
                        }
                    // treeNode
                    //---------------------------------------------------------------------------------------------------
                    case DataType.TreeNode: {
                            // Tree nodes are laid out across the page margins with the item's
                            // style font, advancing PagePosition like the other full-width items.
                            RenderTree(ref pageNumber, ref p_PageLines, grfx, PageMargins, ref PagePosition, StyleManager.GetFont(m_StyleManager, currentData), (DataTypeTreeNode)currentData, false);
                            Column1Position.Y = PagePosition.Y;
                            Column2Position.Y = PagePosition.Y;
                            break;
                        }
                }
                #endregion
                //---------------------------------------------------------------------------------------------------
                //---------------------------------------------------------------------------------------------------
                #region paragraph spacing
                // paragraph spacing
                if (PagePosition.Y > PageMargins.Top && currentItem < arrayDocumentData.Count - 1) {
                    // Spacing applies only when the cursor is below the page top and another item
                    // follows: a gap goes after the last line of a text run before a non-text
                    // item, and after every table or array. For text, text, table, text, the gap
                    // comes after the second text and after the table.
                    var currentDataType = currentData.GetDataType();
                    if (currentDataType == DataType.TextLine || currentDataType == DataType.TextLine1 || currentDataType == DataType.TextLine2) {
                        var nextData = arrayDocumentData[currentItem + 1] as DataTypeBase;
                        var nextDataType = nextData.GetDataType();
                        if (nextDataType != DataType.TextLine && nextDataType != DataType.TextLine1 && nextDataType != DataType.TextLine2) {
                            PagePosition.Y += paragraphSpacing;
                            Column1Position.Y += paragraphSpacing;
                            Column2Position.Y += paragraphSpacing;
                        }
                    }
                    if (currentDataType == DataType.Table || currentDataType == DataType.Array) {
                        PagePosition.Y += paragraphSpacing;
                        Column1Position.Y += paragraphSpacing;
                        Column2Position.Y += paragraphSpacing;
                    }
                }
                #endregion
                //---------------------------------------------------------------------------------------------------
                //---------------------------------------------------------------------------------------------------
                #region check heading on last page
                // check heading on last page
                if (LastPageNumber < pageNumber.ToInt() && LastPageNumber != 0 && LastHeading != null && LastHeadingIndex != currentItem - LastHeadingCount + 1) {
                    // make heading available on next page
                    if (p_PageLines.GetLastObjectOnPage(LastPageNumber).GetType() == typeof(RenderResultHeading) && p_PageLines.GetFirstObjectOnPage(LastPageNumber) != LastHeading) {
                        // The check runs once layout has moved past the page of the tracked
                        // heading group and the current item is not part of that group; for a
                        // group at index 5 with two headings, item 6 gives 6 - 2 + 1 = 5 and is
                        // skipped. A move is considered only when the heading's old page ends with
                        // a heading and the tracked heading does not open that page.
                        var moveHeadingTonextPage = false;
                        DataType dataType = ((DataTypeBase)currentData).GetDataType();
                        if (dataType == DataType.Table || dataType == DataType.Array || dataType == DataType.Image) {
                            var lastHeading = p_PageLines.GetLastObjectOnPage(LastPageNumber) as RenderResultHeading;
                            // heading is on same page as table, but has not page space for table
                            if (PageMargins.Bottom - PagePosition.Y > lastHeading.Rectangle.Bottom - LastHeading.Rectangle.Top) {
                                moveHeadingTonextPage = true;
                            }
                        } else {
                            // heading is only object on next page
                            if (p_PageLines.GetFirstObjectOnPage(LastPageNumber + 1) == p_PageLines.GetLastObjectOnPage(LastPageNumber + 1)) {
                                // For other item types the move depends only on the page after the
                                // heading's page holding exactly one object.
                                moveHeadingTonextPage = true;
                            }
                        }
                        // Moving the heading drops every page after the heading's page, then
                        // every object placed after the heading, and opens a fresh page.
                        // Setting currentItem to LastHeadingIndex - 1 makes the loop's
                        // ++ restart at the heading, so the heading and everything after it are
                        // laid out again on the new page.
                        if (moveHeadingTonextPage) {
                            p_PageLines.RemoveAllAfterPage(LastPageNumber + 1);
                            p_PageLines.RemoveAllAfterObject(LastHeading);
                            // PagePosition.Y returns to the top; the column cursors are left for
                            // the heading case to set when the heading is laid out again.
                            pageNumber.Set(p_PageLines.NewVerticalPage());
                            PagePosition.Y = PageMargins.Top;
                            currentItem = LastHeadingIndex - 1;

                            // Clearing the tracking makes the re-rendered heading start a new
                            // group, and because the cursor is at the top no itemHeight gap is
                            // added above it.
                            LastHeading = null;
                            LastPageNumber = 0;
                            LastHeadingIndex = 0;
                            LastHeadingLevel = 0;
                            LastHeadingCount = 0;
                        } else {
                            // The tracking is cleared even without a move, so the check acts at
                            // most once per heading group.
                            LastHeading = null;
                            LastPageNumber = 0;
                            LastHeadingIndex = 0;
                            LastHeadingLevel = 0;
                            LastHeadingCount = 0;
                        }
                    }
                }
                #endregion
            }
        }

        #region render commands
        /// <summary>
        /// Places a heading: builds its layout at the cursor and, if its bottom passes the bottom
        /// margin, opens a new vertical page and shifts the result by the new top minus its old
        /// top, e.g. from Y 780 to a top margin of 50 by -730. The heading is then registered in
        /// the index with its final page, appended to that page and the cursor moved below it,
        /// keeping X.
        /// </summary>
        private RenderResultHeading RenderHeading(ref EventInteger pageNumber, ref PageLineArray pageLines, Graphics p_grfx, RectangleF p_Margins, ref PointF p_Position, DataTypeHeading dataHeading) {
            var renderResult = RenderHeading(p_grfx, ref p_Margins, ref p_Position, dataHeading);
            if (renderResult.Rectangle.Bottom > p_Margins.Bottom) {
                pageNumber.Set(pageLines.NewVerticalPage());
                p_Position = new PointF(p_Position.X, p_Margins.Y);
                renderResult.Offset(0.0f, p_Position.Y - renderResult.Rectangle.Top);
            }
            m_Index.Add(dataHeading, renderResult, pageNumber.ToInt());
            pageLines.Append(pageNumber.ToInt(), renderResult);
            p_Position.Y = p_Position.Y + renderResult.Rectangle.Height;
            return renderResult;
        }

        /// <summary>
        /// Lays out a numbered title at the cursor without placing it. The number starts at the
        /// first tab stop; the text column starts at the second tab stop, pushed right in steps of
        /// the first until it clears the number: with stops 20 and 50 and a number 45 wide, 50 is
        /// below 65, so it moves to 70. The text is measured in the width right of that column with
        /// a height limit of twice the number's height, and the title takes the larger of the two
        /// heights.
        /// </summary>
        private RenderResultTableTitle RenderTableTitle(Graphics p_grfx, ref RectangleF p_Margins, ref PointF p_Position, String tableNumber, String titleText, Font font) {
            var offset = GetTabStopOffset(1);
            SizeF numberSize = p_grfx.MeasureString(tableNumber, font, (int)(p_Margins.Right - p_Margins.Left - offset));
            var textOffset = GetTabStopOffset(2);
            while (textOffset < numberSize.Width + offset) {
                textOffset += offset;
            }
            var textSize = p_grfx.MeasureString(titleText, font, new SizeF(p_Margins.Right - p_Margins.Left - textOffset, numberSize.Height * 2));
            if (textSize.Height > numberSize.Height) {
                numberSize.Height = textSize.Height;
            }
            var rectangle = new RectangleF(p_Margins.Left + offset, p_Position.Y, p_Margins.Width - offset, numberSize.Height);
            var result = new RenderResultTableTitle(rectangle);
            result.TitleNumber = new RenderResultText(new RectangleF(p_Margins.Left + offset, p_Position.Y, numberSize.Width, numberSize.Height),
                tableNumber, font, StringAlignment.Near);
            // The text rectangle starts at the right edge of the number rectangle, while
            // textOffset only decides the width the text was measured in.
            result.TitleText = new RenderResultText(new RectangleF(result.TitleNumber.Rectangle.Right, p_Position.Y, textSize.Width, textSize.Height),
                titleText, font, StringAlignment.Near);
            return result;
        }

        /// <summary>
        /// Builds an image title with the same layout as the table title overload: number at the
        /// first tab stop, text measured right of the widened second tab stop, height the larger of
        /// the two.
        /// </summary>
        private RenderResultImageTitle RenderImageTitle(Graphics p_grfx, ref RectangleF p_Margins, ref PointF p_Position, String imageNumber, String titleText, Font font) {
            var offset = GetTabStopOffset(1);
            var numberSize = p_grfx.MeasureString(imageNumber, font, (int)(p_Margins.Right - p_Margins.Left - offset));
            var textOffset = GetTabStopOffset(2);
            while (textOffset < numberSize.Width + offset) {
                textOffset += offset;
            }
            var textSize = p_grfx.MeasureString(titleText, font, new SizeF(p_Margins.Right - p_Margins.Left - textOffset, numberSize.Height * 2));
            if (textSize.Height > numberSize.Height) {
                numberSize.Height = textSize.Height;
            }
            var rectangle = new RectangleF(p_Margins.Left + offset, p_Position.Y, p_Margins.Width - offset, numberSize.Height);
            var result = new RenderResultImageTitle(rectangle);
            result.TitleNumber = new RenderResultText(new RectangleF(p_Margins.Left + offset, p_Position.Y, numberSize.Width, numberSize.Height),
                imageNumber, font, StringAlignment.Near);
            result.TitleText = new RenderResultText(new RectangleF(result.TitleNumber.Rectangle.Right, p_Position.Y, textSize.Width, textSize.Height),
                titleText, font, StringAlignment.Near);
            return result;
        }

        /// <summary>
        /// Lays out a heading at the cursor without placing it, with its number taken from the
        /// index. The box spans the full margin width and is at least 23.622047 high, growing only
        /// with the text's height; the number's height is not part of it. Number and text are each
        /// centred vertically in the box, the number at the first tab stop and the text at
        /// textOffset, found as in the title layout. Both are measured with a height limit of twice
        /// the minimum height.
        /// </summary>
        private RenderResultHeading RenderHeading(Graphics p_grfx, ref RectangleF p_Margins, ref PointF p_Position, DataTypeHeading dataHeading) {
            var headingNumber = m_Index.GetHeadingNumber(dataHeading);
            var headingText = dataHeading.Text;
            var height = 23.622047f; // minimum height of headings

            var offset = GetTabStopOffset(1);
            var numberSize = p_grfx.MeasureString(headingNumber, StyleManager.GetHeadingNumberFont(m_StyleManager), new SizeF(p_Margins.Right - p_Margins.Left - offset, height * 2));
            var textOffset = GetTabStopOffset(2);
            while (textOffset < numberSize.Width + offset) {
                textOffset += offset;
            }
            var textSize = p_grfx.MeasureString(headingText, StyleManager.GetHeadingTextFont(m_StyleManager), new SizeF(p_Margins.Right - p_Margins.Left - textOffset, height * 2));
            if (textSize.Height > height) {
                height = textSize.Height;
            }
            var boundingRectangle = new RectangleF(p_Margins.Left, p_Position.Y, p_Margins.Width, height);
            var renderResult = new RenderResultHeading(boundingRectangle, m_StyleManager.HeaderBackGound);
            renderResult.HeadingNumber = new RenderResultText(
                new RectangleF(p_Margins.Left + offset, p_Position.Y + (height - numberSize.Height) / 2.0f, numberSize.Width, numberSize.Height),
                headingNumber, StyleManager.GetHeadingNumberFont(m_StyleManager), StringAlignment.Near);
            renderResult.HeadingText = new RenderResultText(
                new RectangleF(p_Margins.Left + textOffset, p_Position.Y + (height - textSize.Height) / 2.0f, textSize.Width, textSize.Height),
                headingText, StyleManager.GetHeadingTextFont(m_StyleManager), StringAlignment.Near);
            return renderResult;
        }

        /// <summary>
        /// Places a table title in the style manager's table title font: if its layout passes the
        /// bottom margin it is moved to the top of a new vertical page, then it is appended and the
        /// cursor advanced by its height.
        /// </summary>
        private RenderResultTableTitle RenderTableTitle(ref EventInteger pageNumber, ref PageLineArray pageLines, Graphics p_grfx, RectangleF p_Margins, ref PointF p_Position, String title, String tableNumber) {
            // Create rectange for drawing
            var renderResult = RenderTableTitle(p_grfx, ref p_Margins, ref p_Position, tableNumber, title, StyleManager.GetTableTitleFont(m_StyleManager));
            if (renderResult.Rectangle.Bottom > p_Margins.Bottom) {
                pageNumber.Set(pageLines.NewVerticalPage());
                p_Position = new PointF(p_Position.X, p_Margins.Y);
                renderResult.Move(p_Position);
            }
            pageLines.Append(pageNumber.ToInt(), renderResult);
            p_Position.Y = p_Position.Y + renderResult.Rectangle.Height;
            return renderResult;
        }

        /// <summary>
        /// Places an image title the same way as a table title, using the image's own title and
        /// style font; the tableNumber parameter carries the image number.
        /// </summary>
        private RenderResultImageTitle RenderImageTitle(ref EventInteger pageNumber, ref PageLineArray pageLines, Graphics p_grfx, RectangleF p_Margins, ref PointF p_Position, DataTypeImage dataImage, String tableNumber) {
            // Create rectange for drawing
            var renderResult = RenderImageTitle(p_grfx, ref p_Margins, ref p_Position, tableNumber, dataImage.Title, StyleManager.GetFont(m_StyleManager, dataImage));
            if (renderResult.Rectangle.Bottom > p_Margins.Bottom) {
                pageNumber.Set(pageLines.NewVerticalPage());
                p_Position = new PointF(p_Position.X, p_Margins.Y);
                renderResult.Move(p_Position);
            }
            pageLines.Append(pageNumber.ToInt(), renderResult);
            p_Position.Y = p_Position.Y + renderResult.Rectangle.Height;
            return renderResult;
        }

        /// <summary>
        /// Places a checkbox of the configured size in the bottom-right corner of p_Margins and
        /// appends it to the current page; no cursor is moved and no page break is checked.
        /// </summary>
        private static RenderResultCheckBox RenderCheckBox(ref EventInteger pageNumber, ref PageLineArray pageLines, Graphics p_grfx, RectangleF p_Margins,
                                                         IStyleSettings styleSettings,
                                                         Boolean p_Checked) {
            var size = styleSettings.CheckBoxSize;
            var pos = new PointF(p_Margins.Right - size.Width, p_Margins.Bottom - size.Height);
            var rectangle = new RectangleF(pos, size);

            // Create checkbox for drawing
            var renderResult = new RenderResultCheckBox(rectangle, p_Checked, styleSettings.ColorCheckBox);
            pageLines.Append(pageNumber.ToInt(), renderResult);
            return renderResult;
        }

        /// <summary>
        /// Places an expand box as a square of 0.6 times the margin width centred in p_Margins,
        /// with one unit taken off its width and height: for a 20 by 20 area at (0,0) the side is
        /// 12, the top-left corner (4,4) and the size 11 by 11.
        /// </summary>
        private static RenderResultExpandBox RenderExpandBox(ref EventInteger pageNumber, ref PageLineArray pageLines, RectangleF p_Margins, Boolean p_Expanded) {
            var size = 0.6f * p_Margins.Width;
            var rectangle = new RectangleF(p_Margins.Left + p_Margins.Width / 2.0f - size / 2.0f, p_Margins.Top + p_Margins.Height / 2.0f - size / 2.0f, size - 1.0f, size - 1.0f);
            // Create expandbox for drawing
            var renderResult = new RenderResultExpandBox(rectangle, p_Expanded);
            pageLines.Append(pageNumber.ToInt(), renderResult);
            return renderResult;
        }

        /// <summary>
        /// Cuts an image into tiles that fit the free area and appends each as a RenderResultImage.
        /// Rows go top to bottom: a row's first tile fills the space right of and below the cursor,
        /// further tiles of that row go on new horizontal pages starting at the left margin, and
        /// each further row starts a new vertical page at the top margin and the original X.
        /// Returns the first tile of the last row, with the cursor ending below it.
        /// </summary>
        private RenderResultImage PaginateImage(ref EventInteger pageNumberExternal, ref PageLineArray pageLines, Graphics p_grfx, RectangleF p_Margins, ref PointF p_Position, Image p_Image) {
            // A local page counter is used so that horizontal pages do not change the caller's
            // page number; pageNumberExternal is only set to the page of each row's first tile.
            var pageNumber = new EventInteger(pageNumberExternal.ToInt());
            RenderResultImage result = null;
            RectangleF rectangle = new RectangleF(p_Position, p_Image.Size); // RectangleF of whole image
            var currentLargestRectangle = new RectangleF(p_Position.X, p_Position.Y, p_Margins.Right - p_Position.X, p_Margins.Bottom - p_Position.Y);
            var currentX = p_Position.X;
            var imageX = 0.0f;
            var imageY = 0.0f;
            // Example: a 300 by 500 image at cursor (50,100) with margins 50 to 250 across and 50
            // to 400 down. Row 1 gets tiles 200 by 300 and 100 by 300, the second on a horizontal
            // page. Row 2 starts a vertical page at Y 50 with 350 free but only 200 of image left,
            // so its tiles are 200 by 200 and 100 by 200, and the cursor ends at Y 250.
            while (p_Image.Size.Height > imageY) {
                var idealRectangle = new RectangleF(imageX, imageY, currentLargestRectangle.Width, currentLargestRectangle.Height);
                // The ideal rectangle is in image coordinates and the largest rectangle in page
                // coordinates; both shrink together to what remains of the image, so the last tile
                // of a row or column is only as big as the rest.
                if (p_Image.Size.Height - imageY < idealRectangle.Height) {
                    idealRectangle.Height = p_Image.Size.Height - imageY;
                    currentLargestRectangle.Height = idealRectangle.Height;
                }
                if (p_Image.Size.Width - imageX < idealRectangle.Width) {
                    idealRectangle.Width = p_Image.Size.Width - imageX;
                    currentLargestRectangle.Width = idealRectangle.Width;
                }
                result = new RenderResultImage(currentLargestRectangle, p_Image, idealRectangle);
                pageLines.Append(pageNumber.ToInt(), result);
                pageNumberExternal.Set(pageNumber.ToInt());
                imageX += idealRectangle.Width;
                while (p_Image.Size.Width > imageX) {
                    // Tiles right of the first go on new horizontal pages whose free area starts
                    // at the left margin but keeps this row's Y.
                    p_Position.X = p_Margins.Left;
                    RenderNewHorizontalPage(ref pageNumber, ref pageLines, p_grfx, p_Margins);
                    currentLargestRectangle = new RectangleF(p_Position.X, p_Position.Y, p_Margins.Right - p_Position.X, p_Margins.Bottom - p_Position.Y);
                    idealRectangle = new RectangleF(imageX, imageY, currentLargestRectangle.Width, currentLargestRectangle.Height);
                    if (p_Image.Size.Height - imageY < idealRectangle.Height) {
                        idealRectangle.Height = p_Image.Size.Height - imageY;
                        currentLargestRectangle.Height = idealRectangle.Height;
                    }
                    if (p_Image.Size.Width - imageX < idealRectangle.Width) {
                        idealRectangle.Width = p_Image.Size.Width - imageX;
                        currentLargestRectangle.Width = idealRectangle.Width;
                    }
                    var newResult = new RenderResultImage(currentLargestRectangle, p_Image, idealRectangle);
                    pageLines.Append(pageNumber.ToInt(), newResult);
                    imageX += idealRectangle.Width;
                }
                imageY += idealRectangle.Height;
                // If rows remain, a new vertical page opens with the cursor back at the top margin
                // and the original X; after the last row the cursor moves below it.
                if (p_Image.Size.Height > imageY) {
                    p_Position.Y = p_Margins.Top;
                    p_Position.X = currentX;
                    currentLargestRectangle = new RectangleF(p_Position.X, p_Position.Y, p_Margins.Right - p_Position.X, p_Margins.Bottom - p_Position.Y);
                    pageNumber.Set(pageLines.NewVerticalPage());
                    imageX = 0.0f;
                } else {
                    p_Position.Y += idealRectangle.Height;
                    p_Position.X = currentX;
                }
            }

            return result;
        }

        #endregion
    }
    #endregion
    #endregion
}
