/*
 * Lays out a data table on paged output and draws it cell by cell, keeping a shared position, page
 * counter and page list current as it goes. RenderTable sets the order: column widths come first
 * because header height and row heights both depend on them; total width comes next and also
 * records the widest element for scaling; then the start position is chosen, the header is drawn,
 * and the rows follow. A row too tall for one page is printed in text slices across several pages
 * from a working copy of its values, and the original values are restored afterwards. Cells that
 * pass the right margin move to the next horizontal page and get light gray saw-tooth marks on
 * both sides of the cut. A helper also builds a transparent bitmap that repeats a page number with
 * arrows down a strip.
 */
#region Using Directives

using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Data;
using System.Windows.Forms;
using System.Diagnostics;
using System.Drawing.Text;
using System.Drawing.Drawing2D;



using Form = System.Windows.Forms.Form;
using Rectangle = System.Drawing.Rectangle;
using Size = System.Drawing.Size;
using Font = System.Drawing.Font;
using FontStyle = System.Drawing.FontStyle;
using Point = System.Drawing.Point;
using Image = System.Drawing.Image;

using PdfSharp.Drawing;
using PdfSharp.Pdf;

#endregion

namespace Siemens.Energy.Printing
{
    internal partial class FormatterPRN : DocumentContent, IFormatterToPreviewControl
    {
        #region Methods

        #region RenderMethods

        #region RenderTable

        /// <summary>
        /// berechnet die Spaltenbreite in Aufhängung zum Titel
        /// </summary>
        /// <param name="p_grfx"></param>
        /// <param name="p_Margins"></param>
        /// <param name="p_Position"></param>
        /// <param name="lineWidth"></param>
        /// <param name="p_Table"></param>
        /// <returns></returns>
        private int[] RenderTable_CalculateColumnWidth(Graphics p_grfx, RectangleF p_Margins, ref PointF p_Position, int lineWidth, DataTypeTable p_Table)
        {
            // One entry per column, indexed by DataColumn.Ordinal. Content and caption widths are
            // kept apart so the larger one can be chosen, or the caption can be wrapped, later on.
            var arrayColumnWidthPerContent = new int[p_Table.Data.Columns.Count];
            var arrayColumnWidthPerTitle = new int[p_Table.Data.Columns.Count];

            //Inhaltsbreite
            var fontContent = StyleManager.GetTableContentFont(m_StyleManager);
            var fontTitle = StyleManager.GetTableHeaderFont(m_StyleManager);
            foreach (DataColumn col in p_Table.Data.Columns)
            {
                // The maximum starts at zero, so the first measured cell sets it.
                arrayColumnWidthPerContent[col.Ordinal] = 0;
                // Read-only columns are made writable for the row loop because string cells are
                // written back below. The flag is restored once the rows are done.
                bool bTableColumnReadOnlyFlag = col.ReadOnly;
                if (bTableColumnReadOnlyFlag)
                {
                    col.ReadOnly = false;
                }

                foreach (DataRow row in p_Table.Data.Rows)
                {
                    // Deleted rows are skipped, since reading the values of a deleted DataRow
                    // throws in System.Data.
                    if (row.RowState == DataRowState.Deleted)
                        continue;

                    // Trailing spaces, tabs and line breaks are dropped so they add no width to
                    // the measurement.
                    string information = row[col].ToString().TrimEnd(' ', '\n', '\r', '\t');

                    // die Zellen mit einem leeren nicht NULL Wert, kriegen einen Wert für die
                    // Berechnung der MAximalbreite
                    if (information.Length < 1)
                    {
                        // An empty string cell is filled with two spaces in the table itself. Its
                        // width is measured from the first half of the caption instead; for
                        // example, the caption "Temperature" (11 characters) gives "Tempe" (11 / 2
                        // = 5).
                        if (col.DataType == typeof(string))
                        {
                            row[col] = "  ";
                        }
                        information = col.Caption.Substring(0, col.Caption.Length / 2);
                    }
                    else
                    {
                        // keine leere Zeile sollte nicht verändert werden
                        // hier könnte auch ein Whitespace zu Unrecht auftauchen, der aber für zB
                        // die LaTeXausgabe wichtig ist.
                        if (col.DataType == typeof(string))
                        {
                            // The trimmed text replaces the cell value, so later height
                            // measurement and printing see the same text that was measured here.
                            row[col] = information;
                        }
                    }

                    // The width limit is the space left from the current X to the right margin.
                    // Long text therefore wraps, and its width cannot exceed that space.
                    SizeF size = p_grfx.MeasureString(information, fontContent, (int)(p_Margins.Right - p_Position.X));
                    // Four line widths of padding are added. With the line width of 1 set by
                    // RenderTable, a text width of 57.8 gives 57 + 4 = 61.
                    int width = (int)size.Width + lineWidth + lineWidth + lineWidth + lineWidth;
                    if (width > arrayColumnWidthPerContent[col.Ordinal])
                    {
                        arrayColumnWidthPerContent[col.Ordinal] = width;
                    }
                }
                // Restores the read-only flag that was cleared before the row loop.
                if (bTableColumnReadOnlyFlag)
                {
                    col.ReadOnly = true;
                }

                //Überschriftenbreite
                SizeF sizeTitle = p_grfx.MeasureString(col.Caption, fontTitle, (int)(p_Margins.Right - p_Position.X));
                // Caption width gets the same four line widths of padding as the content.
                int titleWidth = (int)sizeTitle.Width + lineWidth + lineWidth + lineWidth + lineWidth;
                arrayColumnWidthPerTitle[col.Ordinal] = titleWidth;
            }

            // Each column first takes the larger of its caption width and content width, and the
            // widths are summed to check against the space available.
            int totalWidth = 0;
            var arrayColumnWidth = new int[p_Table.Data.Columns.Count];
            foreach (DataColumn col in p_Table.Data.Columns)
            {
                if (arrayColumnWidthPerTitle[col.Ordinal] > arrayColumnWidthPerContent[col.Ordinal])
                {
                    totalWidth += arrayColumnWidthPerTitle[col.Ordinal];
                    arrayColumnWidth[col.Ordinal] = arrayColumnWidthPerTitle[col.Ordinal];
                }
                else
                {
                    totalWidth += arrayColumnWidthPerContent[col.Ordinal];
                    arrayColumnWidth[col.Ordinal] = arrayColumnWidthPerContent[col.Ordinal];
                }
            }
            // When the widest choice fits between the current X and the right margin, it is used
            // unchanged.
            if (totalWidth < p_Margins.Right - p_Position.X)
                return arrayColumnWidth;

            //die Spalten, deren Überschrift breiter ist als der Inhalt, werden im Umbruch mit achtfacher
            //Überschriftenzeilenbreite gesetzt
            foreach (DataColumn col in p_Table.Data.Columns)
            {
                // When it does not fit, each column starts again from its content width. Only
                // columns whose caption is wider than their content are reconsidered below.
                arrayColumnWidth[col.Ordinal] = arrayColumnWidthPerContent[col.Ordinal];
                if (arrayColumnWidthPerTitle[col.Ordinal] > arrayColumnWidthPerContent[col.Ordinal])
                {
                    int titleWidth = arrayColumnWidthPerTitle[col.Ordinal];
                    string[] words = col.Caption.Split(' ', '\n', '\r', '\t');
                    // Wrapping is tried only for a caption of at least two words that is at least
                    // 1.2 times the content width (integer math: content 50 gives a limit of 60).
                    // Any other caption keeps its full unwrapped width.
                    if (words.Length >= 2 && titleWidth >= arrayColumnWidthPerContent[col.Ordinal] * 12 / 10)
                    {
                        int mindWidth = arrayColumnWidth[col.Ordinal];
                        // Trial widths run from the content width toward the caption width in
                        // steps of one fifth of the gap, at least 1. With content 50 and caption
                        // 100, the trials are 50, 60, 70, 80 and 90. If none of them works, the
                        // column stays at the content width.
                        for (int wantedWidth = mindWidth; wantedWidth < titleWidth; wantedWidth += Math.Max(1, (titleWidth - mindWidth) / 5))
                        {
                            // The caption is measured word-wrapped at the trial width, so the
                            // returned size is the height of the wrapped lines and the widest
                            // line.
                            SizeF sizeTitle = p_grfx.MeasureString(col.Caption, fontTitle, wantedWidth, RenderResultText.StringFormatWordBreak);
                            // A trial width is accepted once the wrapped caption is lower than
                            // three lines of the content font.
                            if (sizeTitle.Height < fontContent.Height * 3)
                            {
                                // The column takes the measured width of the wrapped caption plus
                                // 3 and four line widths, which can be narrower than the trial
                                // width.
                                arrayColumnWidth[col.Ordinal] = (int)sizeTitle.Width + 3 + lineWidth + lineWidth + lineWidth + lineWidth;
                                break;
                            }
                        }
                    }
                    else
                    {
                        arrayColumnWidth[col.Ordinal] = titleWidth;
                    }
                }
            }
            return arrayColumnWidth;
        }


        /// <summary>
        /// Finds the tallest caption when each is wrapped to its column width less one line width
        /// per side, then adds two line heights and one unit. For example, a tallest caption 28.3
        /// high with line height 1 gives 31.3.
        /// </summary>
        private float RenderTable_CalculateHeaderHeight(Graphics p_grfx, DataTypeTable p_Table, int[] arrayColumnWidth, int lineHeight, int lineWidth)
        {
            Font fontTableHeader = StyleManager.GetTableHeaderFont(m_StyleManager);
            float tableHeaderHeight = 0.0F;
            foreach (DataColumn col in p_Table.Data.Columns)
            {
                // The wrap width is two line widths smaller than the column width to match the
                // text area that RenderTableHeader leaves inside the cell border.
                SizeF size = p_grfx.MeasureString(col.Caption, fontTableHeader, arrayColumnWidth[col.Ordinal] - lineWidth - lineWidth);
                if (tableHeaderHeight < size.Height)
                {
                    tableHeaderHeight = size.Height;
                }
            }
            // Additional line over table header
            return tableHeaderHeight + lineHeight + lineHeight + 1.0F;
        }

        /// <summary>
        /// berechnet die Größe der einzelnen Reihen
        /// </summary>
        /// <param name="p_grfx"></param>
        /// <param name="p_Margins"></param>
        /// <param name="p_Font"></param>
        /// <param name="lineHeight"></param>
        /// <param name="p_Table"></param>
        /// <param name="arrayColumnWidth"></param>
        /// <param name="tableBodyHeight"></param>
        /// <returns>Array, die Höhe für jede Zeile enthält</returns>
        private static int[] RenderTable_CalculateRowHeights(Graphics p_grfx, RectangleF p_Margins, Font p_Font, int lineHeight, DataTypeTable p_Table, int[] arrayColumnWidth, out int tableBodyHeight)
        {
            // Returns one height per row together with their sum. The body height feeds the
            // start-position decision, and the per-row heights drive page breaks while drawing.
            tableBodyHeight = 0;
            // The array covers every row, including deleted ones, so it can be indexed by row
            // position. Entries for deleted rows stay 0.
            var arrayLineHeight = new int[p_Table.Data.Rows.Count];
            for (int y = 0; y < p_Table.Data.Rows.Count; y++)
            {
                DataRow row = p_Table.Data.Rows[y];
                if (row.RowState == DataRowState.Deleted)
                    continue;

                //höchste Zelle bestimmen
                foreach (DataColumn col in p_Table.Data.Columns)
                {
                    // Cells are measured at the full column width, wrapped, with the font passed
                    // in by RenderTable.
                    SizeF size = p_grfx.MeasureString(row[col].ToString(), p_Font, arrayColumnWidth[col.Ordinal]);

                    // The test uses four line heights of padding. The stored height multiplies
                    // that padding by the number of page heights the text spans, rounded, plus
                    // one. For example, text 800 high on pages 1000 high: Convert.ToInt32(0.8) =
                    // 1, plus 1 gives 2, so 800 + 8 = 808 with line height 1.
                    if ((int)size.Height + lineHeight + lineHeight + lineHeight + lineHeight > arrayLineHeight[y])
                    {
                        arrayLineHeight[y] = (int)size.Height
                             + (lineHeight + lineHeight + lineHeight + lineHeight) * (Convert.ToInt32(size.Height / p_Margins.Height) + 1);
                    }
                }

                // The sum covers only rows that are not deleted, because deleted rows skip this
                // line.
                tableBodyHeight += arrayLineHeight[y];
            }
            return arrayLineHeight;
        }


        /// <summary>
        /// Decides whether the table starts at the current position or on a new vertical page. When
        /// it moves, the position goes to the top margin and pageNumber takes the new page.
        /// </summary>
        private void RenderTable_CalculateStartPositionForTable(ref EventInteger pageNumber, ref PageLineArray pageLines, RectangleF p_Margins, ref PointF p_Position, DataTypeTable p_Table, float titleHeight, int lineHeight, float tableHeaderHeight, int tableBodyHeight, int[] arrayLineHeight)
        {
            // The whole table, including its title, fits below the current position, so nothing
            // moves.
            if (p_Position.Y + titleHeight + tableHeaderHeight + tableBodyHeight <= p_Margins.Bottom)
                return;
            // The whole table fits on an empty page, so it is moved there unless the current page
            // begins with LastHeading.
            if (p_Margins.Top + titleHeight + tableHeaderHeight + tableBodyHeight <= p_Margins.Bottom)
            {
                // kein Seitenumbruch nach einer Überschrift - bevor die Tabelle gestärtet wird
                if (pageLines.GetFirstObjectOnPage(pageNumber.ToInt()) == LastHeading)
                    return;

                // Y is set to the top margin before the new page is taken; X stays as it was.
                p_Position.Y = p_Margins.Top;
                pageNumber.Set(pageLines.NewVerticalPage());
            }
            else
            {
                // The table spans pages in either case. Two simulations count page breaks, one
                // starting on a fresh page with the title counted and one starting at the current
                // position. The table moves only when starting here would need more breaks.
                int countSeitenSpaltenAlterUmbruch = 0;
                float aktPos = titleHeight;
                aktPos += tableHeaderHeight;
                for (int j = 0; j < p_Table.Data.Rows.Count; j++)
                {
                    // A row that fills a page together with the header is split. Whatever does not
                    // fit in the space left, less two line heights, carries over as the used
                    // height on the next page.
                    if (tableHeaderHeight + arrayLineHeight[j] >= p_Margins.Height)
                    {
                        float restLength = p_Margins.Height - aktPos - lineHeight - lineHeight;
                        aktPos = (tableHeaderHeight + arrayLineHeight[j]) - restLength;
                        countSeitenSpaltenAlterUmbruch += 1;
                    }
                    else
                    {
                        aktPos += arrayLineHeight[j];

                        // A row that overflows the page starts the next page, which then holds the
                        // header and that row.
                        if (aktPos > p_Margins.Height)
                        {
                            aktPos = tableHeaderHeight + arrayLineHeight[j];
                            countSeitenSpaltenAlterUmbruch += 1;
                        }
                    }
                }
                int countSeitenSpaltenNeuerUmbruch = 0;
                // The second simulation starts at the current offset below the top margin and
                // leaves out the title height. For example, 2 breaks from a fresh page against 3
                // from here moves the table.
                aktPos = p_Position.Y - p_Margins.Top;
                aktPos += tableHeaderHeight;
                for (int j = 0; j < p_Table.Data.Rows.Count; j++)
                {
                    if (tableHeaderHeight + arrayLineHeight[j] >= p_Margins.Height)
                    {
                        float restLength = p_Margins.Height - aktPos - lineHeight - lineHeight;
                        aktPos = (tableHeaderHeight + arrayLineHeight[j]) - restLength;
                        countSeitenSpaltenNeuerUmbruch += 1;
                    }
                    else
                    {
                        aktPos += arrayLineHeight[j];

                        if (aktPos > p_Margins.Height)
                        {
                            aktPos = tableHeaderHeight + arrayLineHeight[j];
                            countSeitenSpaltenNeuerUmbruch += 1;
                        }
                    }
                }
                if (countSeitenSpaltenAlterUmbruch < countSeitenSpaltenNeuerUmbruch)
                {
                    // kein Seitenumbruch nach einer Überschrift - bevor die Tabelle gestärtet wird
                    if (pageLines.GetFirstObjectOnPage(pageNumber.ToInt()) == LastHeading)
                        return;

                    p_Position.Y = p_Margins.Top;
                    pageNumber.Set(pageLines.NewVerticalPage());
                }
            }

            return;
        }


        /// <summary>
        /// Draws one table and returns what RenderTableHeader returned for its first header.
        /// p_Position ends below the last row, with X reset to the left margin, and pageNumber ends
        /// on the table's last vertical page.
        /// </summary>
        private RenderResultTableTitle RenderTable(ref EventInteger pageNumber, ref PageLineArray pageLines, Graphics p_grfx, RectangleF p_MarginsOriginal, ref PointF p_Position, DataTypeTable p_Table, string tableNumber)
        {
            //abSpalte für FreieTbabellen!!!
            float abSpalte = p_Position.X;

            // Working copy of the margins, which the total-width calculation receives by
            // reference. p_MarginsOriginal is still used for the saw-tooth marks and to reset X at
            // the end.
            RectangleF p_Margins = new RectangleF(p_MarginsOriginal.Location, p_MarginsOriginal.Size);
            // A table without rows gets one blank row added to its data, so the header and a
            // single empty row are drawn.
            if (p_Table.Data.Rows.Count == 0)
                p_Table.Data.Rows.Add(p_Table.Data.NewRow());

            //Nummeriert die Pages für die Tabelle, tableHeight muß schon bekannt sein.
            int tableBodyHeight;

            //tableHeaderHeight calculation (= max(title)-height)

            Font fontTableTitle = StyleManager.GetTableTitleFont(m_StyleManager);
            // The sample text has an accent, descenders and a caret, so the measured height covers
            // a full line of the title font.
            SizeF sizeTemp = p_grfx.MeasureString("Äßg_^", fontTableTitle);
            float titleHeight = sizeTemp.Height;

            Font fontTableContent = StyleManager.GetTableContentFont(m_StyleManager);
            // sizeTemp now holds one line of the content font. Its height is the smallest slice
            // worth starting when a tall row is split.
            sizeTemp = p_grfx.MeasureString("Äßg_^", fontTableContent);

            // Line thickness, which is also the padding unit for all cell sizes.
            int lineWidth = 1;

            // Vertical padding uses the same unit as horizontal padding.
            int lineHeight = lineWidth;

            //Die Bestimmung der Spaltenbreiten sind an die tatsächliche Breite der Linien gekoppelt.
            var arrayColumnWidth = RenderTable_CalculateColumnWidth(p_grfx, p_Margins, ref p_Position, lineWidth, p_Table);

            // Header and row heights depend on the column widths computed above, so these calls
            // must come after it.
            float tableHeaderHeight = RenderTable_CalculateHeaderHeight(p_grfx, p_Table, arrayColumnWidth, lineHeight, lineWidth);
            var arrayLineHeight = RenderTable_CalculateRowHeights(p_grfx, p_Margins, fontTableContent, lineHeight, p_Table, arrayColumnWidth, out tableBodyHeight);
            float totalWidth = RenderTable_CalculateTotalWidth(ref p_Margins, arrayColumnWidth);

            // Runs after all sizes are known and may move p_Position and pageNumber to a new page
            // before anything is drawn.
            RenderTable_CalculateStartPositionForTable(ref pageNumber, ref pageLines, p_Margins, ref p_Position, p_Table, titleHeight, lineHeight, tableHeaderHeight, tableBodyHeight, arrayLineHeight);

            bool isTableTooWide = totalWidth > p_Margins.Width;

            SizeF sizeMaximumRowCount = p_grfx.MeasureString(p_Table.Data.Rows.Count.ToString(FormatterHelper.dataCulture), fontTableContent);
            sizeMaximumRowCount.Width += 1.0F;
            // The page where the table starts. Later headers number their titles relative to it.
            int pageOfTableTitle = pageNumber.ToInt();

            // Draws the header and moves p_Position below it.
            RenderResultTableTitle resultTableTitle = RenderTableHeader(ref pageNumber, ref pageLines, p_grfx, p_Margins, ref p_Position, p_Table.Data, arrayColumnWidth, lineHeight, lineWidth, tableHeaderHeight, p_Table.Data.TableName, tableNumber, pageOfTableTitle);

            for (int y = 0; y < p_Table.Data.Rows.Count; y++)
            {
                bool bLastRow = false;
                int unusedHeightInTableField = 0;
                int firstHeightOfNextField = 0;
                DataRow row = p_Table.Data.Rows[y];
                DataRow sourceRow = null;
                DataRow printingRow = null;
                // A row that cannot share a page with the header is split. Its full height is kept
                // for restoring later, and a detached copy of its values is made because
                // printingRow is cut down as each slice prints.
                if (tableHeaderHeight + arrayLineHeight[y] >= p_Margins.Height)
                {
                    bLastRow = true;
                    unusedHeightInTableField = arrayLineHeight[y];
                    firstHeightOfNextField = unusedHeightInTableField;

                    // NewRow only creates the copy; it is never added to the table.
                    sourceRow = p_Table.Data.NewRow();
                    printingRow = row;
                    foreach (DataColumn col in p_Table.Data.Columns)
                    {
                        sourceRow[col.Ordinal] = printingRow[col.Ordinal];
                    }
                }

                // Page counter used for this row's cells. It is advanced for horizontal overflow,
                // so cells to the right go to the next horizontal page while pageNumber stays on
                // the vertical page.
                var headerPageForSerrations = new EventInteger(pageNumber.ToInt());
                float aktX = p_Position.X;
                float aktY = p_Position.Y;

                bool serratedNewRow = false;
                // Runs once for a normal row. For a split row it repeats, one page per pass, until
                // no text is left.
                do
                {
                    // the problem is, that the first row is printed on one page, but rendered on an other page because it doesn't fit on the first page.
                    // the result is, that you have a different background and can see, where the page shift appeared.

                    serratedNewRow = false;
                    int maxLineHeight = 0;
                    if (bLastRow)
                    {
                        // A slice takes the space left down to the bottom margin.
                        arrayLineHeight[y] = Convert.ToInt32(p_Margins.Bottom - aktY);
                        // If less than one content line fits after padding, the slice starts on a
                        // new page and takes the full page height there.
                        if (arrayLineHeight[y] - lineHeight - lineHeight < sizeTemp.Height)
                        {
                            pageNumber.Set(pageLines.NewVerticalPage());
                            p_Position.Y = p_Margins.Top;
                            p_Position.X = abSpalte;
                            headerPageForSerrations.Set(pageNumber.ToInt());

                            aktX = p_Position.X;
                            aktY = p_Position.Y;

                            arrayLineHeight[y] = Convert.ToInt32(p_Margins.Bottom - aktY);
                        }
                        // The slice is capped at the text height still to print plus two line
                        // heights, so the last slice is not taller than needed.
                        if (firstHeightOfNextField + lineHeight + lineHeight < arrayLineHeight[y])
                        {
                            arrayLineHeight[y] = firstHeightOfNextField + lineHeight + lineHeight;
                        }
                    }

                    foreach (DataColumn col in p_Table.Data.Columns)
                    {
                        RectangleF rect = new RectangleF(aktX, aktY, arrayColumnWidth[col.Ordinal], arrayLineHeight[y]);

                        //When overlapping page -> page break
                        if (aktX + rect.Width > p_Margins.Right)
                        {
                            // Marks the cut on the current horizontal page, moves to the next one,
                            // resets X to the row's start and marks the cut again there.
                            AddRightSawTooth(ref headerPageForSerrations, ref pageLines, p_grfx, p_MarginsOriginal, rect);

                            headerPageForSerrations.Increment();

                            aktX = p_Position.X;//Not necessarily the positionnewHorizontalPage
                            rect.X = aktX;

                            AddLeftSawTooth(ref headerPageForSerrations, ref pageLines, p_grfx, p_MarginsOriginal, rect);
                        }

                        // A normal row that would cross the bottom margin starts a new vertical
                        // page with the header repeated. Split rows skip this because their slice
                        // height was already fitted to the page.
                        if (rect.Bottom > p_Margins.Bottom && !bLastRow)
                        {
                            pageNumber.Set(pageLines.NewVerticalPage());
                            p_Position.Y = p_Margins.Top;
                            p_Position.X = abSpalte;
                            headerPageForSerrations.Set(pageNumber.ToInt());
                            RenderTableHeader(ref pageNumber, ref pageLines, p_grfx, p_Margins, ref p_Position, p_Table.Data, arrayColumnWidth, lineHeight, lineWidth, tableHeaderHeight, p_Table.Data.TableName, tableNumber, pageOfTableTitle);
                            
                            aktX = p_Position.X;
                            rect.X = aktX;

                            aktY = p_Position.Y;
                            rect.Y = aktY;
                        }

                        // Cells of deleted rows and of read-only columns get a light gray fill
                        // beneath the border.
                        if (row.RowState == DataRowState.Deleted || col.ReadOnly)
                        {
                            RenderBox(ref headerPageForSerrations, ref pageLines, rect, Color.LightGray);
                        }

                        // Draws the cell border at width 0.5.
                        RenderBox(ref headerPageForSerrations, ref pageLines, rect, 0.5F, false, true, false, true);

                        // Text in Tabellenzelle wird geschrieben
                        PointF gPoint = new PointF(rect.Left + lineWidth, rect.Top + lineHeight);

                        // The rectangle shrinks by one line width on each side, so the text stays
                        // inside the border.
                        rect.Width -= (lineWidth + lineWidth);
                        rect.Height -= (lineHeight + lineHeight);
                        rect.Offset(lineWidth, lineHeight);

                        // Deleted rows and DBNull cells are left empty.
                        if (row.RowState != DataRowState.Deleted && row[col] != DBNull.Value)
                        {
                            // Boolean cells are drawn as a check box rather than text.
                            if (col.DataType == typeof(bool))
                            {
                                if (row[col] != null)
                                {
                                    RenderCheckBox(ref headerPageForSerrations, ref pageLines, p_grfx, rect, m_StyleManager, (bool)row[col]);
                                }
                            }
                            else
                            {
                                // Non-string values are right-aligned and strings left-aligned.
                                StringAlignment textalignment = StringAlignment.Far;
                                if (col.DataType == typeof(string))
                                {
                                    textalignment = StringAlignment.Near;
                                }
                                // Prints the whole text, except for string cells of a split row,
                                // which are printed slice by slice.
                                if ((!bLastRow) || col.DataType != typeof(string))
                                {
                                    RenderTextInBox(ref headerPageForSerrations, ref pageLines, p_grfx, rect, ref gPoint, row[col].ToString(), fontTableContent, textalignment);
                                }
                                else
                                {
                                    // The text still left to print for this cell, taken from the
                                    // working row.
                                    String sti = printingRow[col].ToString();
                                    SizeF sizeText = p_grfx.MeasureString(sti, fontTableContent, Convert.ToInt32(rect.Width));

                                    // Whole lines are dropped from the end at each line break,
                                    // or words at each space once no line break is left, until
                                    // the text fits the slice or cannot be cut further.
                                    while (sizeText.Height > rect.Height)
                                    {
                                        int indexSpace = sti.LastIndexOf('\n');
                                        if (indexSpace < 0)
                                            indexSpace = sti.LastIndexOf(' ');
                                        // A break or space at index 0 stops the cutting, since
                                        // cutting there would leave nothing. The slice is then
                                        // printed even if it overflows.
                                        if (indexSpace <= 0)
                                            break;
                                        sti = sti.Substring(0, indexSpace).TrimEnd();
                                        sizeText = p_grfx.MeasureString(sti, fontTableContent, Convert.ToInt32(rect.Width));
                                    }
                                    // Tracks the tallest slice printed in this pass. It is
                                    // subtracted from the remaining height budget before the next
                                    // page.
                                    if (Convert.ToInt32(sizeText.Height) > maxLineHeight)
                                    {
                                        maxLineHeight = Convert.ToInt32(sizeText.Height);
                                    }

                                    RenderTextInBox(ref headerPageForSerrations, ref pageLines, p_grfx, rect, ref gPoint, sti, fontTableContent, textalignment);
                                    bool bColumnReadOnly = col.ReadOnly;
                                    col.ReadOnly = false;
                                    // Removes the printed part from the working value. sti is a
                                    // prefix of it because only trailing whitespace was trimmed.
                                    // For example, "Alpha Beta Gamma" printed as "Alpha Beta"
                                    // leaves "Gamma".
                                    printingRow[col] = printingRow[col].ToString().Substring(sti.Length).TrimStart();
                                    col.ReadOnly = bColumnReadOnly;

                                    // Any text left in a cell forces another pass on a new page.
                                    if (printingRow[col].ToString().Length > 0)
                                    {
                                        serratedNewRow = true;
                                    }
                                }
                            }
                        }
                        // X advances by the full column width, border included.
                        aktX += arrayColumnWidth[col.Ordinal];
                    }

                    // A split row continues on a new vertical page with the header repeated. The
                    // next slice's budget is reduced by the height just printed.
                    if (serratedNewRow)
                    {
                        pageNumber.Set(pageLines.NewVerticalPage());
                        p_Position.Y = p_Margins.Top;
                        p_Position.X = abSpalte;
                        headerPageForSerrations.Set(pageNumber.ToInt());
                        RenderTableHeader(ref pageNumber, ref pageLines, p_grfx, p_Margins, ref p_Position, p_Table.Data, arrayColumnWidth, lineHeight, lineWidth, tableHeaderHeight, p_Table.Data.TableName, tableNumber, pageOfTableTitle);

                        aktX = p_Position.X;
                        aktY = p_Position.Y;
                        firstHeightOfNextField = firstHeightOfNextField - maxLineHeight;
                    }
                    else
                    {
                        // Y advances only when the row is finished. For a split row this is the
                        // height of its last slice.
                        p_Position.Y += arrayLineHeight[y];
                    }
                } while (serratedNewRow == true);

                // Puts the original values back into the table row and restores the row's full
                // height, so the table data ends as it was before splitting.
                if (bLastRow)
                {
                    bLastRow = false;
                    foreach (DataColumn col in p_Table.Data.Columns)
                    {
                        bool bColumnReadOnly = col.ReadOnly;
                        col.ReadOnly = false;
                        printingRow[col.Ordinal] = sourceRow[col.Ordinal];
                        col.ReadOnly = bColumnReadOnly;
                    }
                    sourceRow = null;
                    printingRow = null;
                    arrayLineHeight[y] = unusedHeightInTableField;
                    unusedHeightInTableField = 0;
                }
            }
            // X goes back to the original left margin, not to the table's starting column.
            p_Position.X = p_MarginsOriginal.X;
            return resultTableTitle;
        }


        /// <summary>
        /// Draws two light gray lines forming a point toward the right. They start one saw-tooth
        /// width right of the cell's left edge and reach a depth of two widths at mid-height. The
        /// width is one millimetre in hundredths of an inch (100 / 25.4, about 3.94).
        /// </summary>
        private static void AddRightSawTooth(ref EventInteger pageNumber, ref PageLineArray pageLines, Graphics p_grfx, RectangleF p_MarginsOriginal, RectangleF rectNextField)
        {
            float sawToothWidth = 1 * 100f / 25.4f;
            float sawToothDepth = 2 * sawToothWidth;

            float start = rectNextField.Left + sawToothWidth;
            RenderResultFreeLine L1 = RenderFreeLine(ref pageNumber, ref pageLines,
                                                     new PointF(start, rectNextField.Top),
                                                     new PointF(start + sawToothDepth, rectNextField.Top + rectNextField.Height / 2f),
                                                     new Pen(Color.LightGray));
            RenderResultFreeLine L2 = RenderFreeLine(ref pageNumber, ref pageLines,
                                                     new PointF(start + sawToothDepth, rectNextField.Top + rectNextField.Height / 2f),
                                                     new PointF(start, rectNextField.Bottom),
                                                     new Pen(Color.LightGray));
        }
        /// <summary>
        /// Mirror of the right mark: it starts one saw-tooth width left of the cell's left edge and
        /// points two widths further left at mid-height.
        /// </summary>
        private static void AddLeftSawTooth(ref EventInteger pageNumber, ref PageLineArray pageLines, Graphics p_grfx, RectangleF p_MarginsOriginal, RectangleF rectNextField)
        {
            float sawToothWidth = 1 * 100f / 25.4f;
            float sawToothDepth = 2 * sawToothWidth;

            float start = rectNextField.Left - sawToothWidth;
            RenderResultFreeLine L1 = RenderFreeLine(ref pageNumber, ref pageLines,
                                                     new PointF(start, rectNextField.Top),
                                                     new PointF(start - sawToothDepth, rectNextField.Top + rectNextField.Height / 2f),
                                                     new Pen(Color.LightGray));
            RenderResultFreeLine L2 = RenderFreeLine(ref pageNumber, ref pageLines,
                                                     new PointF(start - sawToothDepth, rectNextField.Top + rectNextField.Height / 2f),
                                                     new PointF(start, rectNextField.Bottom),
                                                     new Pen(Color.LightGray));
        }

        /// <summary>
        /// berechnet die Gesamtbreite der Tabelle
        /// </summary>
        /// <param name="margins"></param>
        /// <param name="arrayColumnWidth"></param>
        /// <returns></returns>
        private float RenderTable_CalculateTotalWidth(ref RectangleF margins, int[] arrayColumnWidth)
        {
            // The sum starts from GetTabStopOffset(1) and adds each column width.
            float totalWidth = GetTabStopOffset(1);

            foreach (int width in arrayColumnWidth)
            {
                totalWidth += width;
            }


            // Records the widest element in unscaled units along with the page width at that
            // moment. For example, a total of 1200 at ScalingFactor 1.5 is stored as 800. The
            // trace shows page width / (width + 3).
            if(m_MaxWidthOfElement < totalWidth / ScalingFactor)
            {
                m_MaxWidthOfElement = totalWidth / ScalingFactor;
                m_correspondingWidthOfPage = margins.Width;
                System.Diagnostics.Trace.WriteLine("Scale:" + ScalingFactor.ToString(FormatterHelper.dataCulture) + "\t| " + m_MaxWidthOfElement.ToString(FormatterHelper.dataCulture) + "\t| " + m_correspondingWidthOfPage.ToString(FormatterHelper.dataCulture) + "\t -> " + (m_correspondingWidthOfPage/(m_MaxWidthOfElement + 3)).ToString(FormatterHelper.dataCulture));
            }
            return totalWidth;
        }

        #endregion

        #region RenderHyperLink

        /// <summary>
        /// Takes a horizontal page from pageLines for the current page and makes it the current
        /// page number.
        /// </summary>
        private void RenderNewHorizontalPage(ref EventInteger currentPageNumber, ref PageLineArray pageLines, Graphics p_grfx, RectangleF p_Margins)
        {
            currentPageNumber.Set(pageLines.NewHorizontalPage(currentPageNumber.ToInt()));
        }


        #endregion
        #endregion
        #endregion
        #region Helpers

        /// <summary>
        /// Returns a transparent bitmap of rect's size with a tile repeated down it. Each tile
        /// holds the page number centered between two arrows that point right for Link2NextPage and
        /// left otherwise.
        /// </summary>
        private Bitmap CreateLinkImage(RectangleF rect, int pageNumber, Graphics p_grfx, bool Link2NextPage, bool Portrait)
        {
            // Only the size of rect matters here; it is moved to the origin.
            rect.Offset(-rect.X, -rect.Y);

            StringFormat printFormat = new StringFormat();
            printFormat.Trimming = StringTrimming.Word;
            printFormat.FormatFlags |= StringFormatFlags.NoClip;
            printFormat.Alignment = StringAlignment.Center;
            printFormat.LineAlignment = StringAlignment.Center;

            // The page number is measured wrapped to the rect width so the tile fits its text.
            SizeF pageNumberAdaptedToRect = p_grfx.MeasureString(pageNumber.ToString(FormatterHelper.dataCulture), m_HeaderFont, (int)rect.Width, printFormat);

            // The tile is the text height plus 30 units high, leaving room for the arrows above
            // and below the number.
            Bitmap bitmap = new Bitmap((int)rect.Width + 1, (int)(pageNumberAdaptedToRect.Height + 30) + 1);
            p_grfx = Graphics.FromImage(bitmap);
            p_grfx.Clear(Color.Transparent);

            RectangleF rectWithPageNumberInMiddle = new RectangleF(0f, 0f, rect.Width, pageNumberAdaptedToRect.Height + 30);
            p_grfx.DrawString(pageNumber.ToString(FormatterHelper.dataCulture), m_HeaderFont, linkBrush, rectWithPageNumberInMiddle, printFormat);

            Point[] points;

            // Paints the arrow
            if (Link2NextPage)
            {
                // Triangle spanning the full tile width between y 2 and 12. The outlined version
                // is pulled in one unit so its edge stays inside the bitmap.
                if (m_LinkArrowFilled)
                    points = new Point[3] { new Point(0, 2), new Point(0, 12), new Point((int)rect.Width, 7)}; /* wedge-style arrow */
                else
                    points = new Point[3] { new Point(1, 2), new Point(1, 12), new Point((int)rect.Width - 1, 7)}; /* line-style arrow */
            }
            else
            {
                if (m_LinkArrowFilled)
                    points = new Point[3] { new Point((int)rect.Width, 2), new Point((int)rect.Width, 12), new Point(0, 7)}; /* wedge-style arrow */
                else
                    points = new Point[3] { new Point((int)rect.Width - 1, 2), new Point((int)rect.Width - 1, 12), new Point(1, 7) }; /* line-style arrow */
            }
            if (m_LinkArrowFilled)
                p_grfx.FillPolygon(linkBrush, points);
            else
                p_grfx.DrawPolygon(new Pen(linkColor, 1f), points);

            // move list of points by distance
            for (int i = 0; i < points.Length; ++i)
            {
                // Point is a value type, so each shifted copy must be written back into the array.
                // The offset places the second arrow 14 units above the tile's bottom.
                var point = points[i];
                point.Offset(0, bitmap.Height - 14); // Space for Pfeil
                points[i] = point;
            }

            // Paints an second arrow at the buttom
            if (m_LinkArrowFilled)
                p_grfx.FillPolygon(linkBrush, points);
            else
                p_grfx.DrawPolygon(new Pen(linkColor, 1f), points);
            p_grfx.Dispose();


            // The tile is drawn 20 units from the top, centered, and 20 units from the bottom.
            // Portrait adds quarter and three-quarter positions; for example, rect height 1000 and
            // tile 60 give 235 and 705.
            Bitmap linkBitmap = new Bitmap((int)rect.Width, (int)rect.Height);
            p_grfx = Graphics.FromImage(linkBitmap);
            p_grfx.Clear(Color.Transparent);

            Pen vertLinesPen = new Pen(linkColor, 1f);
            vertLinesPen.DashStyle = DashStyle.Dash;
            vertLinesPen.DashPattern = new float[] { 5.0F, 5.0F };

            p_grfx.DrawImage(bitmap, 0, 20);

            if (Portrait)
                p_grfx.DrawImage(bitmap, 0, rect.Height / 4 - bitmap.Height / 4);
            p_grfx.DrawImage(bitmap, 0, rect.Height / 2 - bitmap.Height / 2);
            if (Portrait)
                p_grfx.DrawImage(bitmap, 0, (rect.Height * 3) / 4 - bitmap.Height * 3 / 4);

            p_grfx.DrawImage(bitmap, 0, rect.Height - bitmap.Height - 20);

            return linkBitmap;
        }

        #endregion
        #region Rendering Floor

        /// <summary>
        /// Render table header row on overflow
        /// </summary>
        /// <param name="pageNumber"></param>
        /// <param name="pageLines"></param>
        /// <param name="p_grfx"></param>
        /// <param name="p_Margins"></param>
        /// <param name="p_Position"></param>
        /// <param name="p_Table"></param>
        /// <param name="arrayColumnWidth"></param>
        /// <param name="firstPageForTable"></param>
        private RenderResultTableTitle RenderTableHeader(ref EventInteger pageNumber, ref PageLineArray pageLines, Graphics p_grfx, RectangleF p_Margins, ref PointF p_Position, DataTable p_Table, int[] arrayColumnWidth, int lineHeight, int lineWidth, float headerHeight, string tableTitle, string tableNumber, int FirstPageOfTable)
        {
            // Draws the title, when one is given, and one header row of captions. It returns the
            // title result and moves p_Position below the header by an extra millimetre gap.
            PointF origin = new PointF(p_Position.X, p_Position.Y);
            RenderResultTableTitle tableTitleResult = null;
            // Without a title only the caption row is drawn, and the result is null.
            if (tableTitle != null && tableTitle.Length > 0)
            {
                // On the table's first page the title is plain. On later pages it gets a
                // continuation number; for example, a first page of 3 and a current page of 5 give
                // "Title(3)".
                if (FirstPageOfTable >= pageNumber.ToInt())
                {
                    tableTitleResult = RenderTableTitle(ref pageNumber, ref pageLines, p_grfx, p_Margins, ref origin, tableTitle, tableNumber);
                }
                else
                {
                    string tableTitleString = tableTitle + String.Format("({0})", (pageNumber.ToInt() - FirstPageOfTable + 1));
                    tableTitleResult = RenderTableTitle(ref pageNumber, ref pageLines, p_grfx, p_Margins, ref origin, tableTitleString, tableNumber);
                }
            }

            float aktX = origin.X;
            float aktY = origin.Y;
            // Separate counter, so moving to a horizontal page here does not change the caller's
            // pageNumber.
            var headerPage = new EventInteger(pageNumber.ToInt());
            foreach (DataColumn col in p_Table.Columns)
            {
                // Header cells are the header height plus four line heights tall.
                RectangleF rect = new RectangleF(aktX, aktY, arrayColumnWidth[col.Ordinal], headerHeight +(lineHeight + lineHeight) + (lineHeight + lineHeight));
                // A caption that passes the right margin moves to a new horizontal page. The title
                // is repeated there with its own number, and the captions restart at p_Position.
                if (aktX + rect.Width > p_Margins.Right)
                {
                    RenderNewHorizontalPage(ref headerPage, ref pageLines, p_grfx, p_Margins);

                    origin = new PointF(p_Position.X, p_Position.Y);
                    if (tableTitle != null && tableTitle.Length > 0)
                    {
                        string tableTitleString = tableTitle + String.Format("({0})", (headerPage.ToInt() - FirstPageOfTable + 1));
                        tableTitleResult = RenderTableTitle(ref headerPage, ref pageLines, p_grfx, p_Margins, ref origin, tableTitleString, tableNumber);
                    }

                    aktX = origin.X;
                    aktY = origin.Y;

                    rect.X = aktX;
                }

                // Two frames are drawn over the same rectangle, one at width 3 and one at width
                // 0.5, with different side flags.
                RenderBox(ref headerPage, ref pageLines, rect, 3, false, false, false, true);
                RenderBox(ref headerPage, ref pageLines, rect, 0.5F, false, true, false, false);

                // Text in Tabellenzelle wird geschrieben
                PointF aktPointF = new PointF(rect.Left + lineWidth, rect.Top + lineHeight);

                rect.Width -= (lineWidth + lineWidth);
                rect.Height -= (lineHeight + lineHeight);
                // Captions are centered in the header font inside the padded rectangle.
                RenderTextInBox(ref headerPage, ref pageLines, p_grfx, rect, ref aktPointF, col.Caption, StyleManager.GetTableHeaderFont(m_StyleManager), StringAlignment.Center);

                aktX += arrayColumnWidth[col.Ordinal];
            }

            // Uses origin, which the title rendering received by reference, so the position ends
            // below both the title and the caption row.
            p_Position.Y = origin.Y + headerHeight + (lineHeight + lineHeight) + (lineHeight + lineHeight);
            p_Position.Y += 1 * 100f / 25.4f;

            return tableTitleResult;
        }

        #endregion
    }
}
