// Stand-in for the outside Siemens.PTD library: a row list shown in a GridControl. Consecutive rows with the
// same text in the lead column of a column group share one cell; rows can be filtered by empty / non-empty
// cells, a row with a cell text on a white list passing that filter; each row and column cell carries effect flags.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Syncfusion.Windows.Forms.Grid;

namespace Siemens.PTD.Controls
{
  public class GroupingList : GridList
  {
    private readonly List<GroupingListNode> m_all = new List<GroupingListNode>();
    private readonly List<string[]> m_groups = new List<string[]>();
    private readonly Dictionary<string, StringCollection> m_whiteLists = new Dictionary<string, StringCollection>();
    private string[] m_filterColumns = new string[0];
    private FilterConditions[] m_filterConditions = new FilterConditions[0];
    private string m_selectedColumn = string.Empty;

    public event EventHandlerCreateGroupingVisualizer CreateVisualizer;
    public event EventHandlerSelectedGroupListNodes SelectedNodesEvent;

    public GroupingList(GridControl grid, Form form) : base(grid, form)
    {
      // A click below the entries selects the empty row.
      grid.MouseDown += delegate(object sender, MouseEventArgs e)
      {
        int row, col;
        if (e.Button == MouseButtons.Left && !grid.PointToRowCol(e.Location, out row, out col) && row < 0)
          SelectedNodes = new GroupingListNode[] { null };
      };
    }

    public GroupingListNode[] Rows { get { return m_all.ToArray(); } }
    public GroupingListNode[] VisibleRows { get { return m_rows.Cast<GroupingListNode>().ToArray(); } }
    public int VisibleRowCount { get { return m_rows.Count; } }

    // The empty row below the entries, where new entries are made, reads as a null node.
    private bool m_emptyRow;

    public GroupingListNode[] SelectedNodes
    {
      get { return m_emptyRow && m_selected.Count == 0 ? new GroupingListNode[] { null } : (GroupingListNode[])Selection; }
      set { m_emptyRow = value != null && Array.IndexOf(value, null) >= 0; Select(value ?? new GroupingListNode[0], true); }
    }

    // The column the selection was made in; empty for whole rows.
    public string SelectedColumn
    {
      get { return m_selectedColumn; }
      set { m_selectedColumn = value ?? string.Empty; ShowSelection(); }
    }

    public void Add(GroupingListNode node)
    {
      node.m_list = this;
      m_all.Add(node);
      Changed();
    }

    public void Clear()
    {
      m_all.Clear();
      m_selected.Clear();
      Changed();
    }

    public void ColumnGroup(string lead, string partner)
    {
      m_groups.Add(new string[] { lead, partner });
      Changed();
    }

    // Shows only the rows whose cell in columns[i] meets conditions[i]; a None condition lets every row pass.
    public void FilterRows(string[] columns, FilterConditions[] conditions)
    {
      m_filterColumns = columns ?? new string[0];
      m_filterConditions = conditions ?? new FilterConditions[0];
      Changed();
    }

    // Shows the rows whose cell in columns[i] is one of lists[i] whatever the row filter; (null, null) removes all
    // white lists.
    public void FilterWhiteList(string[] columns, StringCollection[] lists)
    {
      if (columns == null || lists == null)
        m_whiteLists.Clear();
      else
        for (int i = 0; i < columns.Length && i < lists.Length; i++)
          m_whiteLists[columns[i]] = lists[i];
      Changed();
    }

    internal IGroupingListVisualizer NewVisualizer(GroupingListNode node)
    {
      IGroupingListVisualizer v = CreateVisualizer != null ? CreateVisualizer(node) : null;
      if (v != null)
        v.Form = m_form;
      return v;
    }

    private bool Passes(GroupingListNode node)
    {
      foreach (KeyValuePair<string, StringCollection> white in m_whiteLists)
        if (white.Value != null && white.Value.Contains(node.Cell(white.Key)))
          return true;
      for (int i = 0; i < m_filterColumns.Length && i < m_filterConditions.Length; i++)
      {
        bool empty = node.Cell(m_filterColumns[i]).Length == 0;
        if ((m_filterConditions[i] == FilterConditions.Empty && !empty) || (m_filterConditions[i] == FilterConditions.Not_Empty && empty))
          return false;
      }
      return true;
    }

    internal override void BuildRows()
    {
      foreach (GroupingListNode node in m_all)
        if (Passes(node))
          m_rows.Add(node);
    }

    private int[] GroupOf(string column)
    {
      foreach (string[] g in m_groups)
        if (g.Contains(column))
          return new int[] { m_columns.IndexOf(g[0]) + 1, m_columns.IndexOf(g[1]) + 1 };
      return null;
    }

    internal override void BuildCovers()
    {
      foreach (string[] g in m_groups)
      {
        int lead = m_columns.IndexOf(g[0]) + 1, partner = m_columns.IndexOf(g[1]) + 1;
        if (lead < 1 || partner < 1)
          continue;
        for (int top = 0, end; top < m_rows.Count; top = end)
        {
          string text = ((GroupingListNode)m_rows[top]).Cell(g[0]);
          for (end = top + 1; end < m_rows.Count && text.Length > 0 && ((GroupingListNode)m_rows[end]).Cell(g[0]) == text; end++) { }
          if (end - top > 1)
          {
            m_grid.CoveredRanges.Add(GridRangeInfo.Cells(top + 1, lead, end, lead));
            m_grid.CoveredRanges.Add(GridRangeInfo.Cells(top + 1, partner, end, partner));
          }
        }
      }
    }

    // A click on a shared group cell takes all rows of that cell.
    internal override IList<object> RowsFor(int row, int col)
    {
      foreach (GridRangeInfo cover in m_grid.CoveredRanges)
        if (cover.Contains(row + 1, col))
          return m_rows.GetRange(cover.Top - 1, cover.Bottom - cover.Top + 1);
      return new object[] { m_rows[row] };
    }

    internal override GridRangeInfo SelectionRange(int row)
    {
      int[] group = GroupOf(m_selectedColumn);
      return group == null ? base.SelectionRange(row) : GridRangeInfo.Cells(row, group[0], row, group[1]);
    }

    internal override bool SetColumn(string column)
    {
      bool changed = m_selectedColumn != column;
      m_selectedColumn = column;
      return changed;
    }

    internal override object[] OffRows()
    {
      return new GroupingListNode[] { null };
    }

    internal override object[] ToArray(IList<object> rows)
    {
      return rows.Cast<GroupingListNode>().ToArray();
    }

    internal override void RaiseSelected(object[] nodes)
    {
      if (m_selected.Count > 0)
        m_emptyRow = false;
      if (SelectedNodesEvent != null)
        SelectedNodesEvent(this, SelectedNodes);
    }

    internal override ArrayList[] ContextMenuItems()
    {
      ISupportGLContextMenu menu = m_form as ISupportGLContextMenu;
      return menu == null ? null : new ArrayList[] { menu.GL_ContextMenu(this), menu.GL_ContextMenuGroups(this) };
    }

    internal override void FillCell(object row, string column, int col, GridStyleInfo style)
    {
      GroupingListNode node = (GroupingListNode)row;
      GroupingListEffect effect = node.GetEffect(column);
      style.Text = (effect & GroupingListEffect.ColumnInvisible) != 0 ? string.Empty : node.Cell(column);
      if ((effect & (GroupingListEffect.NonExisitingTargetItem | GroupingListEffect.ErrorItem)) != 0)
        style.TextColor = Color.Red;
      else if ((effect & (GroupingListEffect.NoTargetAttribute | GroupingListEffect.UnknownItem)) != 0)
        style.TextColor = SystemColors.GrayText;
      if ((effect & GroupingListEffect.CutBackground) != 0)
        style.BackColor = Color.Gainsboro;
      else if ((effect & GroupingListEffect.CopyBackground) != 0)
        style.BackColor = Color.LightSteelBlue;
      else if ((effect & GroupingListEffect.VirtualDAinSel) != 0)
        style.BackColor = Color.LightYellow;
    }
  }

  public class GroupingListNode
  {
    private readonly object m_tag;
    private readonly Dictionary<string, GroupingListEffect> m_effects = new Dictionary<string, GroupingListEffect>();
    private IGroupingListVisualizer m_visualizer;
    internal GroupingList m_list;

    public GroupingListNode(object tag)
    {
      m_tag = tag;
    }

    public object Tag { get { return m_tag; } }

    internal string Cell(string column)
    {
      if (m_visualizer == null && m_list != null)
        m_visualizer = m_list.NewVisualizer(this);
      return m_visualizer == null ? string.Empty : m_visualizer.GetCellValue(column) ?? string.Empty;
    }

    // The effects of the row ("") together with those of the given column.
    public GroupingListEffect GetEffect(string column)
    {
      GroupingListEffect row, cell = GroupingListEffect.None;
      m_effects.TryGetValue(string.Empty, out row);
      if (!string.IsNullOrEmpty(column))
        m_effects.TryGetValue(column, out cell);
      return row | cell;
    }

    public void SetEffect(string column, GroupingListEffect effect, bool on)
    {
      GroupingListEffect current;
      column = column ?? string.Empty;
      m_effects.TryGetValue(column, out current);
      m_effects[column] = on ? current | effect : current & ~effect;
      if (m_list != null && !m_list.m_inQuery)
        m_list.m_grid.Invalidate();
    }
  }
}
