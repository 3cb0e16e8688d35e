// Stand-in for the outside Syncfusion Grid library: cell styles, ranges, the cell store, enums and event arguments.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Grid
{
  public enum GridCellActivateAction { None }
  public enum GridCellAppearance { Flat }
  [Flags]
  public enum GridControllerOptions { None = 0, ClickCells = 1, SelectCells = 2, ResizeCells = 4, DragColumnHeader = 8, SelectCurrentCell = 16 }
  public enum GridDirectionType { None }
  public enum GridRefreshCurrentCellBehavior { None, RefreshRow }
  [Flags]
  public enum GridResizeCellsBehavior { None = 0, InsideGrid = 1, OutlineHeaders = 2, IgnoreHeaders = 4, AllowDragOutside = 8 }
  [Flags]
  public enum GridSelectionFlags { None = 0, Row = 1, Cell = 4, AlphaBlend = 32 }
  public enum GridShowButtons { Hide, Show }
  public enum GridShowCurrentCellBorder { HideAlways, AlwaysVisible }
  public enum GridVerticalAlignment { Top, Middle, Bottom }
  public enum GridHorizontalAlignment { Left, Center, Right }
  /// <summary>
  /// Only three range kinds exist in this stub. Syncfusion also has whole-column and whole-table
  /// ranges (Cols, Table) with matching Col, Cols and Table factories, so any range that needs them
  /// cannot be built or tested here.
  /// </summary>
  public enum GridRangeInfoType { Empty, Cells, Rows }

  // A cell style: unset values fall back to the table style when the grid composes a cell.
  public class GridStyleInfo
  {
    internal GridControl Owner;
    string text;
    object cellValue;
    Color? backColor, textColor;
    Font font;
    GridHorizontalAlignment? hAlign;
    GridVerticalAlignment? vAlign;
    int? imageIndex, textIndent;
    ImageList imageList;
    bool? wrapText, readOnly;

    void Changed() { if (Owner != null) Owner.Invalidate(); }

    public string Text { get { return text ?? (cellValue == null ? "" : cellValue.ToString()); } set { text = value; Changed(); } }
    public object CellValue { get { return cellValue ?? text; } set { cellValue = value; text = null; Changed(); } }
    public Color BackColor { get { return backColor ?? Color.Empty; } set { backColor = value; Changed(); } }
    public Color TextColor { get { return textColor ?? Color.Empty; } set { textColor = value; Changed(); } }
    public Font Font { get { return font; } set { font = value; Changed(); } }
    public GridHorizontalAlignment HorizontalAlignment { get { return hAlign ?? GridHorizontalAlignment.Left; } set { hAlign = value; Changed(); } }
    public GridVerticalAlignment VerticalAlignment { get { return vAlign ?? GridVerticalAlignment.Middle; } set { vAlign = value; Changed(); } }
    public int ImageIndex { get { return imageIndex ?? -1; } set { imageIndex = value; Changed(); } }
    public ImageList ImageList { get { return imageList; } set { imageList = value; Changed(); } }
    // Pixels left free before the image and text (room for tree glyphs drawn in DrawCell).
    public int TextIndent { get { return textIndent ?? 0; } set { textIndent = value; Changed(); } }
    public bool WrapText { get { return wrapText ?? false; } set { wrapText = value; Changed(); } }
    public bool ReadOnly { get { return readOnly ?? false; } set { readOnly = value; } }
    /// <summary>
    /// BaseStyle and the four auto-properties after it are only stored. Setting them raises no
    /// repaint, and MergeFrom does not copy them, so naming a base style pulls in none of that
    /// style's values. In Syncfusion, a cell inherits the settings of the base style it names.
    /// </summary>
    public string BaseStyle { get; set; }
    public GridCellAppearance CellAppearance { get; set; }
    public bool Clickable { get; set; }
    public GridShowButtons ShowButtons { get; set; }
    public bool VerticalScrollbar { get; set; }

    internal void MergeFrom(GridStyleInfo s)
    {
      if (s == null) return;
      if (s.text != null) { text = s.text; cellValue = null; }
      if (s.cellValue != null) { cellValue = s.cellValue; text = null; }
      if (s.backColor.HasValue) backColor = s.backColor;
      if (s.textColor.HasValue) textColor = s.textColor;
      if (s.font != null) font = s.font;
      if (s.hAlign.HasValue) hAlign = s.hAlign;
      if (s.vAlign.HasValue) vAlign = s.vAlign;
      if (s.imageIndex.HasValue) imageIndex = s.imageIndex;
      if (s.textIndent.HasValue) textIndent = s.textIndent;
      if (s.imageList != null) imageList = s.imageList;
      if (s.wrapText.HasValue) wrapText = s.wrapText;
      if (s.readOnly.HasValue) readOnly = s.readOnly;
    }
  }

  public struct GridRangeInfo
  {
    public readonly GridRangeInfoType RangeType;
    public readonly int Top, Left, Bottom, Right;

    GridRangeInfo(GridRangeInfoType type, int top, int left, int bottom, int right)
    {
      RangeType = type;
      Top = Math.Min(top, bottom); Bottom = Math.Max(top, bottom);
      Left = Math.Min(left, right); Right = Math.Max(left, right);
    }

    public static GridRangeInfo Cell(int row, int col) { return new GridRangeInfo(GridRangeInfoType.Cells, row, col, row, col); }
    public static GridRangeInfo Cells(int top, int left, int bottom, int right) { return new GridRangeInfo(GridRangeInfoType.Cells, top, left, bottom, right); }
    public static GridRangeInfo Row(int row) { return Rows(row, row); }
    public static GridRangeInfo Rows(int top, int bottom) { return new GridRangeInfo(GridRangeInfoType.Rows, top, 0, bottom, 0); }

    public bool Contains(int row, int col)
    {
      switch (RangeType)
      {
        case GridRangeInfoType.Cells: return row >= Top && row <= Bottom && col >= Left && col <= Right;
        case GridRangeInfoType.Rows: return row >= Top && row <= Bottom;
      }
      return false;
    }
  }

  // A list of ranges (selections, covered ranges); every change repaints the grid and is reported.
  public class GridRangeInfoList : IEnumerable
  {
    readonly List<GridRangeInfo> ranges = new List<GridRangeInfo>();
    internal event EventHandler Changed;

    void OnChanged() { if (Changed != null) Changed(this, EventArgs.Empty); }

    public int Count { get { return ranges.Count; } }
    public GridRangeInfo this[int index] { get { return ranges[index]; } }
    public void Add(GridRangeInfo range) { ranges.Add(range); OnChanged(); }
    public void Remove(GridRangeInfo range) { if (ranges.Remove(range)) OnChanged(); }
    public void Clear() { if (ranges.Count == 0) return; ranges.Clear(); OnChanged(); }
    public IEnumerator GetEnumerator() { return ranges.GetEnumerator(); }

    public bool Contains(int row, int col) { return Find(row, col).HasValue; }

    internal GridRangeInfo? Find(int row, int col)
    {
      foreach (GridRangeInfo r in ranges) if (r.Contains(row, col)) return r;
      return null;
    }
  }

  // The cell store: styles by row and column.
  public class GridData
  {
    internal readonly Dictionary<long, GridStyleInfo> Cells = new Dictionary<long, GridStyleInfo>();
  }

  public class GridModelRowColSizeIndexer
  {
    readonly Dictionary<int, int> sizes = new Dictionary<int, int>();
    readonly GridControl owner;

    public GridModelRowColSizeIndexer() { }
    internal GridModelRowColSizeIndexer(GridControl owner) { this.owner = owner; }

    public int this[int index]
    {
      get
      {
        int v;
        if (sizes.TryGetValue(index, out v)) return v;
        // An index with no stored size gives the owner's DefaultColWidth (0 with no owner),
        // whichever list this indexer serves. In Syncfusion, the same indexer type backs both
        // RowHeights and ColWidths, and unset row heights fall back to the default row height
        // instead.
        return owner == null ? 0 : owner.DefaultColWidth;
      }
      set { sizes[index] = Math.Max(0, value); if (owner != null) owner.LayoutChanged(); }
    }

    internal void CopyFrom(GridModelRowColSizeIndexer other)
    {
      foreach (KeyValuePair<int, int> p in other.sizes) sizes[p.Key] = p.Value;
      if (owner != null) owner.LayoutChanged();
    }
  }

  public class GridModelHideRowColsIndexer
  {
    readonly Dictionary<int, bool> hidden = new Dictionary<int, bool>();
    readonly GridControl owner;

    public GridModelHideRowColsIndexer() { }
    internal GridModelHideRowColsIndexer(GridControl owner) { this.owner = owner; }

    public bool this[int index]
    {
      get { bool v; return hidden.TryGetValue(index, out v) && v; }
      set { hidden[index] = value; if (owner != null) owner.LayoutChanged(); }
    }

    internal void CopyFrom(GridModelHideRowColsIndexer other)
    {
      foreach (KeyValuePair<int, bool> p in other.hidden) hidden[p.Key] = p.Value;
      if (owner != null) owner.LayoutChanged();
    }
  }

  public class GridProperties
  {
    readonly GridControl owner;
    bool rowHeaders = true, colHeaders = true, horz = true, vert = true;
    Color backgroundColor = SystemColors.AppWorkspace;

    internal GridProperties(GridControl owner) { this.owner = owner; }

    public bool RowHeaders { get { return rowHeaders; } set { rowHeaders = value; owner.LayoutChanged(); } }
    public bool ColHeaders { get { return colHeaders; } set { colHeaders = value; owner.LayoutChanged(); } }
    public bool DisplayHorzLines { get { return horz; } set { horz = value; owner.Invalidate(); } }
    public bool DisplayVertLines { get { return vert; } set { vert = value; owner.Invalidate(); } }
    public Color BackgroundColor { get { return backgroundColor; } set { backgroundColor = value; owner.Invalidate(); } }
    public bool MarkColHeader { get; set; }
    public bool MarkRowHeader { get; set; }
    public bool PrintRowHeader { get; set; }
  }

  public class GridCutPasteEventArgs : EventArgs
  {
    public bool Handled { get; set; }
    public bool Result { get; set; }
  }

  public class GridQueryCellInfoEventArgs : EventArgs
  {
    public GridQueryCellInfoEventArgs(int row, int col, GridStyleInfo style) { RowIndex = row; ColIndex = col; Style = style; }
    public int RowIndex { get; private set; }
    public int ColIndex { get; private set; }
    public GridStyleInfo Style { get; private set; }
  }

  public delegate void GridQueryCellInfoEventHandler(object sender, GridQueryCellInfoEventArgs e);

  public class GridCellClickEventArgs : EventArgs
  {
    public GridCellClickEventArgs(int row, int col, MouseEventArgs mouse) { RowIndex = row; ColIndex = col; MouseEventArgs = mouse; }
    public int RowIndex { get; private set; }
    public int ColIndex { get; private set; }
    public MouseEventArgs MouseEventArgs { get; private set; }
  }

  public delegate void GridCellClickEventHandler(object sender, GridCellClickEventArgs e);

  // Raised before a cell's content is drawn (background already filled); Cancel skips the default image and text.
  public class GridDrawCellEventArgs : EventArgs
  {
    public GridDrawCellEventArgs(Graphics g, Rectangle bounds, int row, int col, GridStyleInfo style)
    { Graphics = g; Bounds = bounds; RowIndex = row; ColIndex = col; Style = style; }
    public Graphics Graphics { get; private set; }
    public Rectangle Bounds { get; private set; }
    public int RowIndex { get; private set; }
    public int ColIndex { get; private set; }
    public GridStyleInfo Style { get; private set; }
    public bool Cancel { get; set; }
  }

  public delegate void GridDrawCellEventHandler(object sender, GridDrawCellEventArgs e);
}
