// Stand-in for the outside Syncfusion Grid library: an owner-drawn grid control with header row (row 0) and
// header column (col 0), data cells from row/col 1, per-cell styles, QueryCellInfo, selection and scrolling.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Grid
{
  public class GridControl : Control, ISupportInitialize
  {
    readonly VScrollBar vbar = new VScrollBar();
    readonly HScrollBar hbar = new HScrollBar();
    readonly GridModelRowColSizeIndexer colWidths;
    readonly GridModelHideRowColsIndexer hideCols, hideRows;
    readonly GridRangeInfoList selections = new GridRangeInfoList();
    readonly GridRangeInfoList coveredRanges = new GridRangeInfoList();
    readonly GridProperties properties;
    GridData data = new GridData();
    GridStyleInfo tableStyle = new GridStyleInfo();
    int rowCount, colCount, defaultColWidth = 64, defaultRowHeight = 20, topRow = 1, leftCol = 1;
    int currentRow = -1, currentCol = -1, anchorRow = -1, updating, resizeCol = -1, resizeStart;
    BorderStyle borderStyle = BorderStyle.None;
    bool syncingBars, entered;

    public GridControl()
    {
      SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint
        | ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
      colWidths = new GridModelRowColSizeIndexer(this);
      hideCols = new GridModelHideRowColsIndexer(this);
      hideRows = new GridModelHideRowColsIndexer(this);
      properties = new GridProperties(this);
      selections.Changed += delegate { Invalidate(); if (SelectionChanged != null) SelectionChanged(this, EventArgs.Empty); };
      coveredRanges.Changed += delegate { Invalidate(); };
      vbar.Visible = hbar.Visible = false;
      vbar.Dock = DockStyle.Right;
      hbar.Dock = DockStyle.Bottom;
      vbar.ValueChanged += delegate { if (!syncingBars) TopRowIndex = vbar.Value; };
      hbar.ValueChanged += delegate { if (!syncingBars) LeftColIndex = hbar.Value; };
      Controls.Add(vbar);
      Controls.Add(hbar);
      AllowSelection = GridSelectionFlags.Cell;
      AlphaBlendSelectionColor = Color.FromArgb(64, SystemColors.Highlight);
      SelectCellsMouseButtonsMask = MouseButtons.Left;
      ResizeColsBehavior = GridResizeCellsBehavior.InsideGrid;
      NumberedColHeaders = NumberedRowHeaders = true;
      TabStop = true;
    }

    public event GridQueryCellInfoEventHandler QueryCellInfo;
    public event GridCellClickEventHandler CellClick;
    public event GridCellClickEventHandler CellDoubleClick;
    public event GridDrawCellEventHandler DrawCell;
    public event EventHandler SelectionChanged;
    public event EventHandler CurrentCellMoved;
    public event EventHandler UpdatingChanged;

    #region settings

    public int RowCount { get { return rowCount; } set { rowCount = Math.Max(0, value); LayoutChanged(); } }
    public int ColCount { get { return colCount; } set { colCount = Math.Max(0, value); LayoutChanged(); } }
    public int DefaultColWidth { get { return defaultColWidth; } set { defaultColWidth = value; LayoutChanged(); } }
    public int DefaultRowHeight { get { return defaultRowHeight; } set { defaultRowHeight = value; LayoutChanged(); } }
    public int MinResizeColSize { get; set; }
    public GridModelHideRowColsIndexer HideRows { get { return hideRows; } }
    public GridProperties Properties { get { return properties; } }
    public GridRangeInfoList Selections { get { return selections; } }
    public GridRangeInfoList CoveredRanges { get { return coveredRanges; } }

    public GridModelRowColSizeIndexer ColWidths
    {
      get { return colWidths; }
      set { if (value != null && value != colWidths) colWidths.CopyFrom(value); }
    }

    public GridModelHideRowColsIndexer HideCols
    {
      get { return hideCols; }
      set { if (value != null && value != hideCols) hideCols.CopyFrom(value); }
    }

    public GridData Data
    {
      get { return data; }
      set { if (value != null) { data = value; Invalidate(); } }
    }

    public GridStyleInfo TableStyle
    {
      get { return tableStyle; }
      set { tableStyle = value ?? new GridStyleInfo(); tableStyle.Owner = this; Invalidate(); }
    }

    public BorderStyle BorderStyle { get { return borderStyle; } set { borderStyle = value; LayoutChanged(); } }
    public GridSelectionFlags AllowSelection { get; set; }
    public Color AlphaBlendSelectionColor { get; set; }
    public SelectionMode ListBoxSelectionMode { get; set; }
    public MouseButtons SelectCellsMouseButtonsMask { get; set; }
    /// <summary>
    /// DragSelectedCellsMouseButtonsMask, ResizeRowsBehavior, ControllerOptions,
    /// ActivateCurrentCellBehavior, RefreshCurrentCellBehavior, EnterKeyBehavior and ReadOnly are
    /// only stored and change nothing in this stub. In Syncfusion they steer mouse dragging, row
    /// resizing, cell activation and in-place editing.
    /// </summary>
    public MouseButtons DragSelectedCellsMouseButtonsMask { get; set; }
    public GridResizeCellsBehavior ResizeColsBehavior { get; set; }
    public GridResizeCellsBehavior ResizeRowsBehavior { get; set; }
    public GridShowCurrentCellBorder ShowCurrentCellBorderBehavior { get; set; }
    public GridControllerOptions ControllerOptions { get; set; }
    public GridCellActivateAction ActivateCurrentCellBehavior { get; set; }
    public GridRefreshCurrentCellBehavior RefreshCurrentCellBehavior { get; set; }
    public GridDirectionType EnterKeyBehavior { get; set; }
    public bool NumberedColHeaders { get; set; }
    public bool NumberedRowHeaders { get; set; }
    public bool ReadOnly { get; set; }
    public bool WantEnterKey { get; set; }
    public bool WantEscapeKey { get; set; }
    public bool WantTabKey { get; set; }

    public void SetColWidth(int from, int to, int width)
    {
      for (int c = from; c <= to; c++) colWidths[c] = width;
    }

    public void BeginInit() { BeginUpdate(); }
    public void EndInit() { EndUpdate(); }

    public bool Updating { get { return updating > 0; } }

    public void BeginUpdate()
    {
      if (updating++ == 0 && UpdatingChanged != null) UpdatingChanged(this, EventArgs.Empty);
    }

    public void EndUpdate()
    {
      if (updating == 0) return;
      if (--updating == 0)
      {
        LayoutChanged();
        if (UpdatingChanged != null) UpdatingChanged(this, EventArgs.Empty);
      }
    }

    #endregion

    #region cells

    static long Key(int row, int col) { return ((long)row << 32) | (uint)col; }

    // The stored style of a cell; changes to it repaint the grid.
    public GridStyleInfo this[int row, int col]
    {
      get
      {
        GridStyleInfo s;
        if (!data.Cells.TryGetValue(Key(row, col), out s))
        {
          s = new GridStyleInfo();
          data.Cells[Key(row, col)] = s;
        }
        s.Owner = this;
        return s;
      }
    }

    // The style a cell is drawn with: table style, stored style, then what QueryCellInfo handlers set.
    public GridStyleInfo GetViewStyleInfo(int row, int col)
    {
      GridStyleInfo s = new GridStyleInfo();
      if (row > 0 && col > 0) s.MergeFrom(tableStyle);
      GridStyleInfo stored;
      if (data.Cells.TryGetValue(Key(row, col), out stored)) s.MergeFrom(stored);
      if (QueryCellInfo != null) QueryCellInfo(this, new GridQueryCellInfoEventArgs(row, col, s));
      return s;
    }

    #endregion

    #region geometry

    int Border { get { return borderStyle == BorderStyle.None ? 0 : 1; } }
    int HeaderHeight { get { return properties.ColHeaders ? defaultRowHeight : 0; } }
    int HeaderWidth { get { return properties.RowHeaders && !hideCols[0] ? colWidths[0] : 0; } }

    Rectangle DataArea
    {
      get
      {
        int b = Border;
        return new Rectangle(b, b, ClientSize.Width - 2 * b - (vbar.Visible ? vbar.Width : 0),
          ClientSize.Height - 2 * b - (hbar.Visible ? hbar.Height : 0));
      }
    }

    /// <summary>
    /// Every shown row is DefaultRowHeight tall here, and the header row too. Syncfusion also keeps
    /// a height for each row, which this stub does not.
    /// </summary>
    int RowHeight(int r) { return hideRows[r] ? 0 : defaultRowHeight; }
    int ColWidth(int c) { return hideCols[c] ? 0 : colWidths[c]; }

    int RowTop(int r)
    {
      int y = DataArea.Top;
      if (r == 0) return y;
      y += HeaderHeight;
      if (r >= topRow) { for (int i = topRow; i < r; i++) y += RowHeight(i); }
      else { for (int i = r; i < topRow; i++) y -= RowHeight(i); }
      return y;
    }

    int ColLeft(int c)
    {
      int x = DataArea.Left;
      if (c == 0) return x;
      x += HeaderWidth;
      if (c >= leftCol) { for (int i = leftCol; i < c; i++) x += ColWidth(i); }
      else { for (int i = c; i < leftCol; i++) x -= ColWidth(i); }
      return x;
    }

    public Rectangle GetCellRectangle(int row, int col)
    {
      int h = row == 0 ? HeaderHeight : RowHeight(row), w = col == 0 ? HeaderWidth : ColWidth(col);
      return new Rectangle(ColLeft(col), RowTop(row), w, h);
    }

    public bool PointToRowCol(Point pt, out int row, out int col)
    {
      row = col = -1;
      Rectangle area = DataArea;
      if (!area.Contains(pt)) return false;
      int y = area.Top + HeaderHeight;
      if (pt.Y < y) row = 0;
      else for (int r = topRow; r <= rowCount && y <= area.Bottom; r++)
      {
        y += RowHeight(r);
        if (pt.Y < y) { row = r; break; }
      }
      int x = area.Left + HeaderWidth;
      if (pt.X < x) col = 0;
      else for (int c = leftCol; c <= colCount && x <= area.Right; c++)
      {
        x += ColWidth(c);
        if (pt.X < x) { col = c; break; }
      }
      return row >= 0 && col >= 0;
    }

    int VisibleRowCount()
    {
      int n = 0, y = DataArea.Top + HeaderHeight;
      for (int r = topRow; r <= rowCount && y + RowHeight(r) <= DataArea.Bottom; r++) { y += RowHeight(r); n++; }
      return Math.Max(1, n);
    }

    int TopRowIndex
    {
      get { return topRow; }
      set
      {
        int v = Math.Max(1, Math.Min(value, Math.Max(1, rowCount)));
        if (v == topRow) return;
        topRow = v;
        LayoutChanged();
      }
    }

    int LeftColIndex
    {
      get { return leftCol; }
      set
      {
        int v = Math.Max(1, Math.Min(value, Math.Max(1, colCount)));
        if (v == leftCol) return;
        leftCol = v;
        LayoutChanged();
      }
    }

    /// <summary>
    /// Only a column left of the first shown one is scrolled to here, so a column past the right
    /// edge stays out of view. Syncfusion scrolls columns into view from either side, as it does
    /// rows.
    /// </summary>
    public void ScrollCellInView(int row, int col)
    {
      if (row >= 1 && row < topRow) TopRowIndex = row;
      else if (row > rowCount) return;
      else if (row >= 1)
      {
        while (topRow < row && RowTop(row) + RowHeight(row) > DataArea.Bottom) topRow++;
        LayoutChanged();
      }
      if (col >= 1 && col < leftCol) LeftColIndex = col;
    }

    internal void LayoutChanged()
    {
      if (updating > 0) return;
      syncingBars = true;
      int total = HeaderHeight;
      for (int r = 1; r <= rowCount; r++) total += RowHeight(r);
      vbar.Visible = total > ClientSize.Height - 2 * Border;
      int width = HeaderWidth;
      for (int c = 1; c <= colCount; c++) width += ColWidth(c);
      hbar.Visible = width > ClientSize.Width - 2 * Border - (vbar.Visible ? vbar.Width : 0);
      if (!vbar.Visible) topRow = 1;
      if (!hbar.Visible) leftCol = 1;
      vbar.Minimum = 1;
      vbar.Maximum = Math.Max(1, rowCount);
      vbar.LargeChange = VisibleRowCount();
      vbar.Value = Math.Max(1, Math.Min(topRow, vbar.Maximum));
      hbar.Minimum = 1;
      hbar.Maximum = Math.Max(1, colCount);
      hbar.LargeChange = 1;
      hbar.Value = Math.Max(1, Math.Min(leftCol, hbar.Maximum));
      syncingBars = false;
      Invalidate();
    }

    protected override void OnResize(EventArgs e)
    {
      base.OnResize(e);
      LayoutChanged();
    }

    #endregion

    #region current cell and selection

    public int CurrentRowIndex { get { return currentRow; } }
    public int CurrentColIndex { get { return currentCol; } }

    void SetCurrentCell(int row, int col)
    {
      if (row == currentRow && col == currentCol) return;
      currentRow = row;
      currentCol = col;
      Invalidate();
      if (CurrentCellMoved != null) CurrentCellMoved(this, EventArgs.Empty);
    }

    bool RowMode { get { return (AllowSelection & GridSelectionFlags.Row) != 0; } }
    bool MultiSelect { get { return ListBoxSelectionMode == SelectionMode.MultiExtended || ListBoxSelectionMode == SelectionMode.MultiSimple; } }

    GridRangeInfo SelectionRange(int row, int col) { return RowMode ? GridRangeInfo.Row(row) : GridRangeInfo.Cell(row, col); }

    // Selects a data cell (or its row) the way a click with the given modifier keys does.
    void SelectAt(int row, int col, Keys modifiers)
    {
      SetCurrentCell(row, col);
      if (AllowSelection == GridSelectionFlags.None) return;
      GridRangeInfo range = SelectionRange(row, col);
      if (MultiSelect && (modifiers & Keys.Shift) != 0 && anchorRow > 0)
      {
        selections.Clear();
        selections.Add(RowMode ? GridRangeInfo.Rows(anchorRow, row) : GridRangeInfo.Cells(anchorRow, col, row, col));
        return;
      }
      anchorRow = row;
      if (MultiSelect && ((modifiers & Keys.Control) != 0 || ListBoxSelectionMode == SelectionMode.MultiSimple))
      {
        GridRangeInfo? hit = selections.Find(row, col);
        if (hit.HasValue) selections.Remove(hit.Value); else selections.Add(range);
        return;
      }
      if (selections.Count == 1 && selections[0].Equals(range)) return;
      selections.Clear();
      selections.Add(range);
    }

    #endregion

    #region input

    protected override bool IsInputKey(Keys keyData)
    {
      switch (keyData & Keys.KeyCode)
      {
        case Keys.Up: case Keys.Down: case Keys.Left: case Keys.Right:
        case Keys.PageUp: case Keys.PageDown: case Keys.Home: case Keys.End:
          return true;
        case Keys.Enter: return WantEnterKey;
        case Keys.Escape: return WantEscapeKey;
        case Keys.Tab: return WantTabKey;
      }
      return base.IsInputKey(keyData);
    }

    protected override void OnKeyDown(KeyEventArgs e)
    {
      base.OnKeyDown(e);
      if (e.Handled || rowCount == 0) return;
      int row = Math.Max(1, currentRow), col = Math.Max(1, currentCol);
      // Tab and Enter never move the current cell here, even when WantTabKey or WantEnterKey let
      // them reach the grid, and no key starts editing a cell. Syncfusion moves the current cell
      // on these keys and edits cells in place.
      switch (e.KeyCode)
      {
        case Keys.Up: row--; break;
        case Keys.Down: row++; break;
        case Keys.Left: col--; break;
        case Keys.Right: col++; break;
        case Keys.PageUp: row -= VisibleRowCount(); break;
        case Keys.PageDown: row += VisibleRowCount(); break;
        case Keys.Home: row = 1; break;
        case Keys.End: row = rowCount; break;
        default: return;
      }
      row = Math.Max(1, Math.Min(rowCount, row));
      col = Math.Max(1, Math.Min(colCount, col));
      while (row < rowCount && hideRows[row] && e.KeyCode == Keys.Down) row++;
      while (row > 1 && hideRows[row] && e.KeyCode == Keys.Up) row--;
      SelectAt(row, col, e.Modifiers);
      ScrollCellInView(row, col);
      e.Handled = true;
    }

    int ResizeColAt(Point pt)
    {
      // Any ResizeColsBehavior other than None works the same here: a column border is picked up
      // only in the header row. Syncfusion's InsideGrid also lets a border between data cells be
      // dragged.
      if (ResizeColsBehavior == GridResizeCellsBehavior.None || pt.Y >= DataArea.Top + HeaderHeight) return -1;
      for (int c = colCount; c >= 1; c--)
      {
        if (hideCols[c]) continue;
        int right = ColLeft(c) + ColWidth(c);
        if (Math.Abs(pt.X - right) <= 3) return c;
      }
      return -1;
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
      if (CanFocus) Focus();
      resizeCol = e.Button == MouseButtons.Left ? ResizeColAt(e.Location) : -1;
      if (resizeCol > 0) { resizeStart = ColLeft(resizeCol); base.OnMouseDown(e); return; }
      int row, col;
      if ((SelectCellsMouseButtonsMask & e.Button) != 0 && PointToRowCol(e.Location, out row, out col) && row > 0 && col > 0)
        SelectAt(row, col, ModifierKeys);
      base.OnMouseDown(e);
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
      if (resizeCol > 0)
        colWidths[resizeCol] = Math.Max(Math.Max(4, MinResizeColSize), e.X - resizeStart);
      else
        Cursor = ResizeColAt(e.Location) > 0 ? Cursors.VSplit : Cursors.Default;
      base.OnMouseMove(e);
    }

    protected override void OnMouseUp(MouseEventArgs e)
    {
      resizeCol = -1;
      base.OnMouseUp(e);
    }

    protected override void OnMouseClick(MouseEventArgs e)
    {
      int row, col;
      if (CellClick != null && PointToRowCol(e.Location, out row, out col))
        CellClick(this, new GridCellClickEventArgs(row, col, e));
      base.OnMouseClick(e);
    }

    protected override void OnMouseDoubleClick(MouseEventArgs e)
    {
      int row, col;
      if (CellDoubleClick != null && PointToRowCol(e.Location, out row, out col))
        CellDoubleClick(this, new GridCellClickEventArgs(row, col, e));
      base.OnMouseDoubleClick(e);
    }

    protected override void OnMouseWheel(MouseEventArgs e)
    {
      TopRowIndex -= e.Delta / 120 * 3;
      base.OnMouseWheel(e);
    }

    // Enter comes with the focus and once until Leave, as on Windows: Mono's form activation raises Leave for the
    // grid inside a hosted view form and gives it the focus back without Enter.
    protected override void OnEnter(EventArgs e) { if (!entered) base.OnEnter(e); entered = true; }
    protected override void OnLeave(EventArgs e) { entered = false; base.OnLeave(e); }
    protected override void OnGotFocus(EventArgs e) { base.OnGotFocus(e); OnEnter(e); Invalidate(); }
    protected override void OnLostFocus(EventArgs e) { base.OnLostFocus(e); Invalidate(); }

    #endregion

    #region painting

    protected override void OnPaint(PaintEventArgs e)
    {
      if (updating > 0) return;
      Graphics g = e.Graphics;
      g.Clear(properties.BackgroundColor);
      Rectangle area = DataArea;
      List<int> rows = new List<int>(), cols = new List<int>();
      if (HeaderHeight > 0) rows.Add(0);
      for (int r = topRow, y = area.Top + HeaderHeight; r <= rowCount && y < area.Bottom; r++)
        if (!hideRows[r]) { rows.Add(r); y += RowHeight(r); }
      if (HeaderWidth > 0) cols.Add(0);
      for (int c = leftCol, x = area.Left + HeaderWidth; c <= colCount && x < area.Right; c++)
        if (!hideCols[c]) { cols.Add(c); x += ColWidth(c); }
      HashSet<GridRangeInfo> painted = new HashSet<GridRangeInfo>();
      g.SetClip(area);
      foreach (int r in rows)
        foreach (int c in cols)
        {
          Rectangle rect = GetCellRectangle(r, c);
          int sr = r, sc = c;
          GridRangeInfo? cover = r > 0 && c > 0 ? coveredRanges.Find(r, c) : null;
          if (cover.HasValue)
          {
            if (!painted.Add(cover.Value)) continue;
            sr = cover.Value.Top; sc = cover.Value.Left;
            rect = Rectangle.Union(GetCellRectangle(sr, sc), GetCellRectangle(cover.Value.Bottom, cover.Value.Right));
          }
          PaintCell(g, rect, sr, sc);
        }
      g.ResetClip();
      if (borderStyle != BorderStyle.None)
        g.DrawRectangle(SystemPens.ControlDark, 0, 0, ClientSize.Width - 1, ClientSize.Height - 1);
    }

    /// <summary>
    /// Every cell is drawn only as a back colour, lines, an optional image and text. Cell types
    /// such as check boxes or combo boxes, which Syncfusion draws through their own cell models,
    /// get no look of their own here.
    /// </summary>
    void PaintCell(Graphics g, Rectangle rect, int row, int col)
    {
      GridStyleInfo style = GetViewStyleInfo(row, col);
      bool header = row == 0 || col == 0;
      bool selected = !header && selections.Contains(row, col);
      Color back = header ? SystemColors.Control : style.BackColor.IsEmpty ? SystemColors.Window : style.BackColor;
      Color fore = !Enabled ? SystemColors.GrayText
        : header ? SystemColors.ControlText : style.TextColor.IsEmpty ? SystemColors.WindowText : style.TextColor;
      using (SolidBrush b = new SolidBrush(back)) g.FillRectangle(b, rect);
      if (selected)
      {
        if ((AllowSelection & GridSelectionFlags.AlphaBlend) != 0)
          using (SolidBrush b = new SolidBrush(AlphaBlendSelectionColor)) g.FillRectangle(b, rect);
        else
        {
          g.FillRectangle(SystemBrushes.Highlight, rect);
          fore = SystemColors.HighlightText;
        }
      }
      if (header)
      {
        g.DrawLine(SystemPens.ControlDark, rect.Left, rect.Bottom - 1, rect.Right - 1, rect.Bottom - 1);
        g.DrawLine(SystemPens.ControlDark, rect.Right - 1, rect.Top, rect.Right - 1, rect.Bottom - 1);
      }
      else
      {
        if (properties.DisplayHorzLines) g.DrawLine(SystemPens.ControlLight, rect.Left, rect.Bottom - 1, rect.Right - 1, rect.Bottom - 1);
        if (properties.DisplayVertLines) g.DrawLine(SystemPens.ControlLight, rect.Right - 1, rect.Top, rect.Right - 1, rect.Bottom - 1);
      }
      GridDrawCellEventArgs de = new GridDrawCellEventArgs(g, rect, row, col, style);
      if (DrawCell != null) DrawCell(this, de);
      if (!de.Cancel)
      {
        Rectangle inner = Rectangle.FromLTRB(rect.Left + 2 + style.TextIndent, rect.Top + 1, rect.Right - 2, rect.Bottom - 1);
        ImageList il = style.ImageList;
        if (il != null && style.ImageIndex >= 0 && style.ImageIndex < il.Images.Count && inner.Width > 0)
        {
          Image img = il.Images[style.ImageIndex];
          g.DrawImage(img, inner.Left, inner.Top + (inner.Height - img.Height) / 2, img.Width, img.Height);
          inner = Rectangle.FromLTRB(inner.Left + img.Width + 2, inner.Top, inner.Right, inner.Bottom);
        }
        string text = style.Text;
        if (text.Length == 0 && header)
        {
          // When NumberedColHeaders is false, a column header without text stays blank here.
          // Syncfusion shows letters (A, B, C) in that case.
          if (row == 0 && col > 0 && NumberedColHeaders) text = col.ToString();
          else if (col == 0 && row > 0 && NumberedRowHeaders) text = row.ToString();
        }
        TextFormatFlags f = TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix
          | (style.WrapText ? TextFormatFlags.WordBreak : TextFormatFlags.SingleLine);
        f |= style.HorizontalAlignment == GridHorizontalAlignment.Center ? TextFormatFlags.HorizontalCenter
          : style.HorizontalAlignment == GridHorizontalAlignment.Right ? TextFormatFlags.Right : TextFormatFlags.Left;
        f |= style.VerticalAlignment == GridVerticalAlignment.Top ? TextFormatFlags.Top
          : style.VerticalAlignment == GridVerticalAlignment.Bottom ? TextFormatFlags.Bottom : TextFormatFlags.VerticalCenter;
        if (inner.Width > 0) TextRenderer.DrawText(g, text, style.Font ?? Font, inner, fore, f);
      }
      if (ShowCurrentCellBorderBehavior == GridShowCurrentCellBorder.AlwaysVisible && row == currentRow && col == currentCol)
        using (Pen p = new Pen(SystemColors.WindowFrame)) g.DrawRectangle(p, rect.Left, rect.Top, rect.Width - 2, rect.Height - 2);
    }

    #endregion
  }
}
