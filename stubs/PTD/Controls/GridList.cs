// Stand-in for the outside Siemens.PTD library: what TreeListView and GroupingList share. Both show their rows
// in a GridControl (row 0 the column headers, grid columns 1.. the added columns) and handle selection,
// the context menu of their form and drag and drop between such lists.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Syncfusion.Windows.Forms.Grid;
using Syncfusion.Windows.Forms.Tools.XPMenus;

namespace Siemens.PTD.Controls
{
  public abstract class GridList
  {
    private class DragData
    {
      public GridList Source;
      public object[] Objects;
      public string Column;
    }

    internal readonly GridControl m_grid;
    internal readonly Form m_form;
    internal readonly List<string> m_columns = new List<string>();
    internal readonly List<object> m_rows = new List<object>();
    internal readonly List<object> m_selected = new List<object>();
    internal bool m_multi = true;
    internal bool m_inQuery;
    private readonly Dictionary<object, int> m_rowIndex = new Dictionary<object, int>();
    private readonly Dictionary<string, string> m_headers = new Dictionary<string, string>();
    private int m_update, m_anchor = -1;
    private bool m_dragAllowed = true, m_pressing, m_raising;
    private DragDropEffects m_dragEffect = DragDropEffects.Move;
    private Point m_downAt;
    private object m_pressed;
    private string m_downColumn = string.Empty;

    public event EventHandlerCreateColumnHeader CreateColumnHeader;
    public event EventHandlerQueryDrag QueryDrag;
    public event EventHandlerDragOver DragOver;
    public event EventHandlerDragDrop DragDrop;

    internal GridList(GridControl grid, Form form)
    {
      m_grid = grid;
      m_form = form;
      grid.AllowSelection = GridSelectionFlags.None;
      grid.AllowDrop = true;
      grid.QueryCellInfo += new GridQueryCellInfoEventHandler(OnQueryCellInfo);
      grid.MouseDown += new MouseEventHandler(OnMouseDown);
      grid.MouseMove += new MouseEventHandler(OnMouseMove);
      grid.MouseUp += new MouseEventHandler(OnMouseUp);
      grid.CurrentCellMoved += new EventHandler(OnCurrentCellMoved);
      grid.DragOver += new DragEventHandler(OnDragOver);
      grid.DragDrop += new DragEventHandler(OnDragDrop);
    }

    public bool DragDropAllowed
    {
      set { m_dragAllowed = value; m_grid.AllowDrop = value; }
    }

    public DragDropEffects DragDropEffect
    {
      set { m_dragEffect = value; }
    }

    public void AddColumn(string colname)
    {
      m_columns.Add(colname);
      Changed();
    }

    public void BeginUpdate()
    {
      m_update++;
      m_grid.BeginUpdate();
    }

    public void EndUpdate()
    {
      if (m_update == 0)
        return;
      if (--m_update == 0)
        Layout();
      m_grid.EndUpdate();
    }

    // What the subclass shows: its rows in order, a cell's style, the rows a click selects and how they look.
    internal abstract void BuildRows();
    internal abstract void FillCell(object row, string column, int col, GridStyleInfo style);
    internal abstract object[] ToArray(IList<object> rows);
    internal abstract void RaiseSelected(object[] nodes);
    internal abstract ArrayList[] ContextMenuItems();
    internal virtual void BuildCovers() { }
    internal virtual IList<object> RowsFor(int row, int col) { return new object[] { m_rows[row] }; }
    internal virtual GridRangeInfo SelectionRange(int row) { return GridRangeInfo.Cells(row, 1, row, m_columns.Count); }
    internal virtual bool SetColumn(string column) { return false; }
    internal virtual bool Press(int row, int col, Point at) { return false; }
    // What a drop below the entries lands on.
    internal virtual object[] OffRows() { return ToArray(new object[0]); }

    internal void Changed()
    {
      if (m_update == 0)
        Layout();
    }

    internal void Layout()
    {
      m_grid.BeginUpdate();
      m_rows.Clear();
      BuildRows();
      m_rowIndex.Clear();
      for (int i = 0; i < m_rows.Count; i++)
        m_rowIndex[m_rows[i]] = i;
      m_selected.RemoveAll(o => !m_rowIndex.ContainsKey(o));
      m_grid.ColCount = m_columns.Count;
      m_grid.RowCount = m_rows.Count;
      m_grid.CoveredRanges.Clear();
      BuildCovers();
      ShowSelection();
      m_grid.EndUpdate();
    }

    internal int RowOf(object row)
    {
      int i;
      return row != null && m_rowIndex.TryGetValue(row, out i) ? i : -1;
    }

    internal object[] Selection
    {
      get { return m_selected.Count == 0 ? null : ToArray(m_selected); }
    }

    internal void ShowSelection()
    {
      m_grid.Selections.Clear();
      foreach (object o in m_selected)
        m_grid.Selections.Add(SelectionRange(RowOf(o) + 1));
    }

    // Selects the given rows (null entries are left out) and reports the new selection.
    internal void Select(IEnumerable rows, bool report)
    {
      m_selected.Clear();
      foreach (object o in rows)
        if (o != null && RowOf(o) >= 0 && !m_selected.Contains(o))
          m_selected.Add(o);
      ShowSelection();
      if (m_selected.Count > 0)
        m_grid.ScrollCellInView(RowOf(m_selected[0]) + 1, 1);
      if (report && !m_raising)
      {
        m_raising = true;
        try { RaiseSelected(Selection); }
        finally { m_raising = false; }
      }
    }

    internal string Header(string column)
    {
      string text;
      if (!m_headers.TryGetValue(column, out text))
      {
        text = CreateColumnHeader != null ? CreateColumnHeader(column) : null;
        m_headers[column] = text = text ?? column;
      }
      return text;
    }

    private void OnQueryCellInfo(object sender, GridQueryCellInfoEventArgs e)
    {
      int col = e.ColIndex;
      if (col < 1 || col > m_columns.Count)
        return;
      if (e.RowIndex == 0)
        e.Style.Text = Header(m_columns[col - 1]);
      else if (e.RowIndex <= m_rows.Count)
      {
        m_inQuery = true;
        try { FillCell(m_rows[e.RowIndex - 1], m_columns[col - 1], col, e.Style); }
        finally { m_inQuery = false; }
      }
    }

    #region Mouse and keyboard

    private void OnMouseDown(object sender, MouseEventArgs e)
    {
      int row, col;
      m_pressing = false;
      m_pressed = null;
      if (!m_grid.PointToRowCol(e.Location, out row, out col) || row < 1 || col < 1 || row > m_rows.Count || col > m_columns.Count)
        return;
      if (e.Button == MouseButtons.Left && Press(row - 1, col, e.Location))
        return;
      string column = m_columns[col - 1];
      IList<object> hit = RowsFor(row - 1, col);
      Keys keys = Control.ModifierKeys;
      m_downAt = e.Location;
      m_downColumn = column;
      m_pressing = e.Button == MouseButtons.Left;
      if (m_multi && (keys & Keys.Shift) != 0 && m_anchor >= 0 && m_anchor < m_rows.Count)
      {
        List<object> range = new List<object>();
        for (int i = Math.Min(m_anchor, row - 1); i <= Math.Max(m_anchor, row - 1); i++)
          range.Add(m_rows[i]);
        SetColumn(column);
        Select(range, true);
        return;
      }
      m_anchor = row - 1;
      if (m_multi && (keys & Keys.Control) != 0)
      {
        List<object> sel = new List<object>(m_selected);
        if (sel.Contains(hit[0]))
          sel.RemoveAll(o => hit.Contains(o));
        else
          sel.AddRange(hit);
        SetColumn(column);
        Select(sel, true);
      }
      else if (m_selected.Contains(hit[0]))
      {
        // A press on the selection keeps it for dragging; a click without drag selects the rows hit.
        if (SetColumn(column))
          Select(new List<object>(m_selected), true);
        m_pressed = e.Button == MouseButtons.Left ? hit : null;
      }
      else
      {
        SetColumn(column);
        Select(hit, true);
      }
    }

    private void OnMouseMove(object sender, MouseEventArgs e)
    {
      Size drag = SystemInformation.DragSize;
      if (!m_pressing || e.Button != MouseButtons.Left || !m_dragAllowed || QueryDrag == null || m_selected.Count == 0
        || (Math.Abs(e.X - m_downAt.X) <= drag.Width && Math.Abs(e.Y - m_downAt.Y) <= drag.Height))
        return;
      m_pressing = false;
      m_pressed = null;
      object[] objects = Selection;
      if (!QueryDrag(this, objects))
        return;
      DragData data = new DragData();
      data.Source = this;
      data.Objects = objects;
      data.Column = m_downColumn;
      m_grid.DoDragDrop(new DataObject(typeof(DragData).FullName, data), m_dragEffect);
    }

    private void OnMouseUp(object sender, MouseEventArgs e)
    {
      m_pressing = false;
      if (m_pressed != null)
        Select((IEnumerable)m_pressed, true);
      m_pressed = null;
      if (e.Button == MouseButtons.Right)
        ShowContextMenu(e.Location);
    }

    // A current cell moved by the keyboard selects its row.
    private void OnCurrentCellMoved(object sender, EventArgs e)
    {
      int row = m_grid.CurrentRowIndex, col = m_grid.CurrentColIndex;
      if (Control.MouseButtons != MouseButtons.None || row < 1 || row > m_rows.Count || col < 1 || col > m_columns.Count)
        return;
      m_anchor = row - 1;
      SetColumn(m_columns[col - 1]);
      Select(RowsFor(row - 1, col), true);
    }

    private void ShowContextMenu(Point at)
    {
      ArrayList[] lists = ContextMenuItems();
      if (lists == null || lists[0] == null)
        return;
      ContextMenuStrip menu = new ContextMenuStrip();
      foreach (object o in lists[0])
      {
        BarItem bi = o as BarItem;
        if (bi == null || !bi.Visible)
          continue;
        if (menu.Items.Count > 0 && lists[1] != null && lists[1].Contains(bi))
          menu.Items.Add(new ToolStripSeparator());
        ToolStripMenuItem mi = new ToolStripMenuItem(bi.Text);
        mi.Enabled = bi.Enabled;
        if (bi.ImageList != null && bi.ImageIndex >= 0 && bi.ImageIndex < bi.ImageList.Images.Count)
          mi.Image = bi.ImageList.Images[bi.ImageIndex];
        mi.Click += delegate { bi.PerformClick(); };
        menu.Items.Add(mi);
      }
      if (menu.Items.Count > 0)
        menu.Show(m_grid, at);
    }

    #endregion

    #region Drag and drop

    private DragDropEventArgs Args(DragEventArgs e, DragDropEffects effect)
    {
      DragData data = e.Data.GetData(typeof(DragData).FullName) as DragData;
      if (data == null || !m_dragAllowed)
        return null;
      DragDropEventArgs args = new DragDropEventArgs();
      args.Objects2Move = data.Objects;
      args.SourceContainer = data.Source;
      args.TargetContainer = this;
      args.DragStartColumn = data.Column;
      args.DragEndColumn = string.Empty;
      args.TargetParents = OffRows();
      int row, col;
      if (m_grid.PointToRowCol(m_grid.PointToClient(new Point(e.X, e.Y)), out row, out col) && row >= 1 && row <= m_rows.Count)
      {
        object target = m_rows[row - 1];
        args.TargetParent = target;
        args.TargetParents = ToArray(m_selected.Contains(target) ? m_selected : RowsFor(row - 1, col));
        if (col >= 1 && col <= m_columns.Count)
          args.DragEndColumn = m_columns[col - 1];
      }
      bool ctrl = (e.KeyState & 8) != 0;
      args.DragDropAction = (effect & DragDropEffects.Copy) == 0 ? DragDropAction.MoveDraggedToCtrl
        : ctrl ? DragDropAction.CopyCtrlDraggedToCtrl : DragDropAction.CopyDraggedToCtrl;
      return args;
    }

    private static DragDropEffects Pick(DragDropEffects effects, DragEventArgs e)
    {
      effects &= e.AllowedEffect;
      if ((effects & DragDropEffects.Copy) != 0 && ((e.KeyState & 8) != 0 || (effects & DragDropEffects.Move) == 0))
        return DragDropEffects.Copy;
      return (effects & DragDropEffects.Move) != 0 ? DragDropEffects.Move : DragDropEffects.None;
    }

    private void OnDragOver(object sender, DragEventArgs e)
    {
      DragDropEventArgs args = Args(e, Pick(e.AllowedEffect, e));
      e.Effect = args == null || DragOver == null ? DragDropEffects.None : Pick(DragOver(args), e);
    }

    private void OnDragDrop(object sender, DragEventArgs e)
    {
      DragDropEventArgs args = Args(e, e.Effect);
      if (args != null && DragDrop != null)
        DragDrop(args);
    }

    #endregion
  }
}
