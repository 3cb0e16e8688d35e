// Stand-in for the outside Siemens.PTD library: a tree with columns shown in a GridControl. Each node gets a
// visualizer (CreateVisualizer) for its cell texts, icons and effect; children are loaded on the first
// expand (BeforeExpand, HasUnloadedChilds) and sorted by their text unless NoSort.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Syncfusion.Windows.Forms.Grid;
using Syncfusion.Windows.Forms.Tools.XPMenus;

namespace Siemens.PTD.Controls
{
  public class TreeListView : GridList
  {
    internal const int Indent = 16;
    private readonly TreeListViewNodeCollection m_nodes;

    public event EventHandlerExpandCollapseNode BeforeExpand;
    public event EventHandlerCreateVisualizer CreateVisualizer;
    public event EventHandlerSelectedNodes SelectedNodesEvent;
    public event EventHandlerDoubleClick DoubleClick;

    public TreeListView(GridControl grid, Form form) : base(grid, form)
    {
      m_nodes = new TreeListViewNodeCollection(this, null);
      grid.DrawCell += new GridDrawCellEventHandler(OnDrawCell);
      grid.CellDoubleClick += new GridCellClickEventHandler(OnCellDoubleClick);
      grid.KeyDown += new KeyEventHandler(OnKeyDown);
    }

    public TreeListViewNodeCollection Nodes { get { return m_nodes; } }

    public bool MultiSelection { set { m_multi = value; } }

    public BarItem BarItem_ExpandAll
    {
      set { value.Click += delegate { SetExpanded(m_nodes, true); }; }
    }

    public BarItem BarItem_CollapseAll
    {
      set { value.Click += delegate { SetExpanded(m_nodes, false); }; }
    }

    public TreeListViewNode[] SelectedNodes
    {
      get { return (TreeListViewNode[])Selection; }
      set
      {
        if (value != null)
          foreach (TreeListViewNode node in value)
            for (TreeListViewNode p = node == null ? null : node.Parent; p != null; p = p.Parent)
              p.SetExpanded(true);
        Select(value ?? new TreeListViewNode[0], true);
      }
    }

    public void EndUpdate(TreeListViewNode node)
    {
      EndUpdate();
    }

    public void Refresh() { m_grid.Refresh(); }

    // Draws the rows again, so that every visualizer updates the effect of its node.
    public void Update(bool redraw)
    {
      m_grid.Invalidate();
      if (redraw)
        m_grid.Update();
    }

    public void Reset()
    {
      m_selected.Clear();
      m_nodes.Clear();
    }

    #region Tree and selection state

    private static string PathOf(TreeListViewNode node)
    {
      return node.Parent == null ? node.Text : PathOf(node.Parent) + "\\" + node.Text;
    }

    // Records the expanded nodes by their path of texts.
    public void SaveTreeState(TreeListViewNodeCollection nodes, ref Hashtable state)
    {
      if (state == null)
        state = new Hashtable();
      foreach (TreeListViewNode node in nodes)
        if (node.IsExpanded)
        {
          state[PathOf(node)] = true;
          SaveTreeState(node.Nodes, ref state);
        }
    }

    public void LoadTreeState(TreeListViewNodeCollection nodes, ref Hashtable state)
    {
      if (state == null)
        return;
      foreach (TreeListViewNode node in nodes.ToArray())
        if (state.ContainsKey(PathOf(node)))
        {
          node.Expand();
          LoadTreeState(node.Nodes, ref state);
        }
    }

    public void SaveSelectionState(ref ArrayList selection)
    {
      selection = new ArrayList();
      foreach (TreeListViewNode node in m_selected)
        selection.Add(PathOf(node));
    }

    public void LoadSelectionState(ref ArrayList selection)
    {
      List<TreeListViewNode> found = new List<TreeListViewNode>();
      if (selection != null)
        Find(m_nodes, selection, found);
      SelectedNodes = found.ToArray();
    }

    private static void Find(TreeListViewNodeCollection nodes, ArrayList paths, List<TreeListViewNode> found)
    {
      foreach (TreeListViewNode node in nodes)
      {
        if (paths.Contains(PathOf(node)))
          found.Add(node);
        Find(node.Nodes, paths, found);
      }
    }

    #endregion

    internal void RaiseBeforeExpand(TreeListViewNode node)
    {
      if (BeforeExpand != null)
        BeforeExpand(node);
    }

    internal ITreeListViewVisualizer NewVisualizer(TreeListViewNode node)
    {
      ITreeListViewVisualizer v = CreateVisualizer != null ? CreateVisualizer(node) : null;
      if (v != null)
        v.Form = m_form;
      return v;
    }

    private void SetExpanded(TreeListViewNodeCollection nodes, bool expand)
    {
      BeginUpdate();
      foreach (TreeListViewNode node in nodes.ToArray())
        if (expand) node.ExpandAll(); else Collapse(node);
      EndUpdate();
    }

    private static void Collapse(TreeListViewNode node)
    {
      node.SetExpanded(false);
      foreach (TreeListViewNode child in node.Nodes)
        Collapse(child);
    }

    internal override void BuildRows()
    {
      AddRows(m_nodes, 0);
    }

    private void AddRows(TreeListViewNodeCollection nodes, int depth)
    {
      foreach (TreeListViewNode node in nodes.Sorted())
      {
        node.m_depth = depth;
        m_rows.Add(node);
        if (node.IsExpanded)
          AddRows(node.Nodes, depth + 1);
      }
    }

    internal override object[] ToArray(IList<object> rows)
    {
      return rows.Cast<TreeListViewNode>().ToArray();
    }

    internal override void RaiseSelected(object[] nodes)
    {
      if (SelectedNodesEvent != null)
        SelectedNodesEvent(this, (TreeListViewNode[])nodes);
    }

    internal override ArrayList[] ContextMenuItems()
    {
      ISupportTLVContextMenu menu = m_form as ISupportTLVContextMenu;
      return menu == null ? null : new ArrayList[] { menu.TLV_ContextMenu(this), menu.TLV_ContextMenuGroups(this) };
    }

    internal override void FillCell(object row, string column, int col, GridStyleInfo style)
    {
      TreeListViewNode node = (TreeListViewNode)row;
      ITreeListViewVisualizer v = node.Visualizer;
      if (v == null)
        return;
      if (col == 1)
      {
        v.UpdateEffect(node.Effect);
        style.TextIndent = (node.m_depth + 1) * Indent;
        style.ImageList = v.ImageList;
        style.ImageIndex = m_selected.Contains(node) ? v.IconSelected : v.Icon;
      }
      style.Text = v.GetCellValue(column) ?? string.Empty;
      switch (node.Effect)
      {
        case TreeListViewNodeEffects.Selected: style.BackColor = Color.LightSteelBlue; break;
        case TreeListViewNodeEffects.Inactive:
        case TreeListViewNodeEffects.Disabled: style.TextColor = SystemColors.GrayText; break;
        case TreeListViewNodeEffects.Warning: style.TextColor = Color.DarkOrange; break;
        case TreeListViewNodeEffects.DependencyFailure: style.TextColor = Color.Red; break;
        case TreeListViewNodeEffects.MissingPrecondition: style.TextColor = Color.SteelBlue; break;
      }
    }

    private Rectangle GlyphRect(int row)
    {
      Rectangle cell = m_grid.GetCellRectangle(row, 1);
      TreeListViewNode node = (TreeListViewNode)m_rows[row - 1];
      return new Rectangle(cell.Left + 2 + node.m_depth * Indent + 3, cell.Top + (cell.Height - 9) / 2, 9, 9);
    }

    private void OnDrawCell(object sender, GridDrawCellEventArgs e)
    {
      if (e.ColIndex != 1 || e.RowIndex < 1 || e.RowIndex > m_rows.Count || !((TreeListViewNode)m_rows[e.RowIndex - 1]).HasChildren)
        return;
      Rectangle r = GlyphRect(e.RowIndex);
      e.Graphics.FillRectangle(SystemBrushes.Window, r);
      e.Graphics.DrawRectangle(SystemPens.ControlDark, r);
      e.Graphics.DrawLine(SystemPens.ControlText, r.Left + 2, r.Top + 4, r.Right - 2, r.Top + 4);
      if (!((TreeListViewNode)m_rows[e.RowIndex - 1]).IsExpanded)
        e.Graphics.DrawLine(SystemPens.ControlText, r.Left + 4, r.Top + 2, r.Left + 4, r.Bottom - 2);
    }

    // A click on the expand box of a node opens or closes it.
    internal override bool Press(int row, int col, Point at)
    {
      TreeListViewNode node = (TreeListViewNode)m_rows[row];
      if (col != 1 || !node.HasChildren || !GlyphRect(row + 1).Contains(at))
        return false;
      Toggle(node);
      return true;
    }

    private void Toggle(TreeListViewNode node)
    {
      if (node.IsExpanded)
        node.SetExpanded(false);
      else
        node.Expand();
    }

    private void OnCellDoubleClick(object sender, GridCellClickEventArgs e)
    {
      if (e.RowIndex < 1 || e.RowIndex > m_rows.Count || e.ColIndex < 1)
        return;
      TreeListViewNode node = (TreeListViewNode)m_rows[e.RowIndex - 1];
      if (DoubleClick != null)
        DoubleClick(node);
      else if (node.HasChildren)
        Toggle(node);
    }

    private void OnKeyDown(object sender, KeyEventArgs e)
    {
      int row = m_grid.CurrentRowIndex;
      if (row < 1 || row > m_rows.Count || (e.KeyCode != Keys.Left && e.KeyCode != Keys.Right && e.KeyCode != Keys.Add && e.KeyCode != Keys.Subtract))
        return;
      TreeListViewNode node = (TreeListViewNode)m_rows[row - 1];
      bool open = e.KeyCode == Keys.Right || e.KeyCode == Keys.Add;
      if (node.HasChildren && node.IsExpanded != open)
        Toggle(node);
      e.Handled = true;
    }
  }

  public class TreeListViewNode
  {
    private readonly object m_tag;
    private readonly TreeListViewNodeCollection m_nodes;
    private TreeListViewNodeEffects m_effect = TreeListViewNodeEffects.None;
    private ITreeListViewVisualizer m_visualizer;
    private bool m_expanded;
    internal TreeListViewNodeCollection m_collection;
    internal int m_depth;
    internal bool m_noSort;

    public TreeListViewNode(object tag)
    {
      m_tag = tag;
      m_nodes = new TreeListViewNodeCollection(null, this);
    }

    public object Tag { get { return m_tag; } }
    public TreeListViewNodeCollection Nodes { get { return m_nodes; } }
    public bool IsExpanded { get { return m_expanded; } }
    public bool NoSort { set { m_noSort = value; } }

    public TreeListViewNode Parent
    {
      get { return m_collection == null ? null : m_collection.m_owner; }
    }

    public TreeListView TreeListView
    {
      get { return m_collection == null ? null : m_collection.TreeListView; }
    }

    // The text of the node's first column.
    public string Text
    {
      get
      {
        TreeListView tlv = TreeListView;
        ITreeListViewVisualizer v = Visualizer;
        return v == null || tlv.m_columns.Count == 0 ? string.Empty : v.GetCellValue(tlv.m_columns[0]) ?? string.Empty;
      }
    }

    public TreeListViewNodeEffects Effect
    {
      get { return m_effect; }
      set
      {
        if (m_effect == value)
          return;
        m_effect = value;
        TreeListView tlv = TreeListView;
        if (tlv != null && !tlv.m_inQuery)
          tlv.m_grid.Invalidate();
      }
    }

    internal bool HasChildren
    {
      get { return m_nodes.Count > 0 || m_nodes.HasUnloadedChilds; }
    }

    internal ITreeListViewVisualizer Visualizer
    {
      get
      {
        TreeListView tlv = TreeListView;
        if (m_visualizer == null && tlv != null)
          m_visualizer = tlv.NewVisualizer(this);
        return m_visualizer;
      }
    }

    // Opens the node; the list fills a node with unloaded children first (BeforeExpand).
    public void Expand()
    {
      TreeListView tlv = TreeListView;
      if (tlv != null && !m_expanded)
        tlv.RaiseBeforeExpand(this);
      SetExpanded(true);
    }

    public void ExpandAll()
    {
      TreeListView tlv = TreeListView;
      if (tlv != null) tlv.BeginUpdate();
      Expand();
      foreach (TreeListViewNode child in m_nodes.ToArray())
        child.ExpandAll();
      if (tlv != null) tlv.EndUpdate();
    }

    internal void SetExpanded(bool expanded)
    {
      if (m_expanded == expanded)
        return;
      m_expanded = expanded;
      TreeListView tlv = TreeListView;
      if (tlv != null)
        tlv.Changed();
    }
  }

  public class TreeListViewNodeCollection : IEnumerable
  {
    private readonly List<TreeListViewNode> m_list = new List<TreeListViewNode>();
    private readonly TreeListView m_tlv;
    internal readonly TreeListViewNode m_owner;
    private bool m_unloaded;

    internal TreeListViewNodeCollection(TreeListView tlv, TreeListViewNode owner)
    {
      m_tlv = tlv;
      m_owner = owner;
    }

    internal TreeListView TreeListView
    {
      get { return m_owner != null ? m_owner.TreeListView : m_tlv; }
    }

    public int Count { get { return m_list.Count; } }
    public TreeListViewNode this[int index] { get { return m_list[index]; } }

    // Marks children that are not created yet: the node shows an expand box and BeforeExpand fills it.
    public bool HasUnloadedChilds
    {
      get { return m_unloaded; }
      set { m_unloaded = value; Changed(); }
    }

    public void Add(TreeListViewNode node)
    {
      if (node.m_collection != null)
        node.m_collection.Remove(node);
      node.m_collection = this;
      m_list.Add(node);
      Changed();
    }

    public void Remove(TreeListViewNode node)
    {
      if (m_list.Remove(node))
      {
        node.m_collection = null;
        Changed();
      }
    }

    public void Clear()
    {
      foreach (TreeListViewNode node in m_list)
        node.m_collection = null;
      m_list.Clear();
      Changed();
    }

    public TreeListViewNode[] ToArray() { return m_list.ToArray(); }

    public IEnumerator GetEnumerator() { return m_list.GetEnumerator(); }

    // The display order: NoSort nodes first as added, then the others by their text.
    internal List<TreeListViewNode> Sorted()
    {
      List<TreeListViewNode> sorted = m_list.Where(n => !n.m_noSort).ToList();
      sorted.Sort((a, b) => string.Compare(a.Text, b.Text, StringComparison.CurrentCultureIgnoreCase));
      sorted.InsertRange(0, m_list.Where(n => n.m_noSort));
      return sorted;
    }

    private void Changed()
    {
      TreeListView tlv = TreeListView;
      if (tlv == null)
        return;
      if (m_owner == null || m_owner.IsExpanded)
        tlv.Changed();
      else
        tlv.m_grid.Invalidate();
    }
  }
}
