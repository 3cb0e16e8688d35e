/*
 * Wires the form's toolbars, docking panels, menus, context menus, tree and help to the main
 * window that hosts it, and reacts to the user's view, filter and docking commands.
 * OnRangierungLoad runs first and borrows the host's icon lists and event handlers, so most later
 * handlers assume the form sits in a Panel inside MainFrame. The expert-mode toggle drives
 * ChangeTreeForExpertenmodus, which walks the station explorer tree and prunes or lazily reloads
 * the children of GOOSE and report application nodes. Filter selection keeps the filter menu and
 * the toolbar combo box in step, then re-filters m_ConnectionList by the chosen index. The
 * IMergeMenu and context-menu members hand item lists to the host, which merges them into its own
 * menus.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.Drawing;
using Syncfusion.Windows.Forms.Tools;
using Syncfusion.Windows.Forms.Tools.XPMenus;
using Siemens.PTD;
using Siemens.PTD.Controls;
using Syncfusion.Windows.Forms.Grid;
using Siemens.PTD.CommandHandling;


using Siemens.Siprotec.SclNET;
using Siemens.Fenbelia.IEC61850Logic.SyskonObjects;


using Siemens.Fenbelia.IEC61850Msg;



// PrintLibrary



namespace Siemens.Fenbelia.IEC61850Conf
{

  /// <summary>
  /// Summary description for Rangierung.
  /// </summary>
  public partial class Rangierung : System.Windows.Forms.Form , IMergeMenu, ISupportTLVContextMenu, ISupportGLContextMenu, IProvideContext
  {
    #region sonstige Methoden

    /// <summary>
    /// Host wiring happens only when the form's parent is a Panel whose parent is MainFrame;
    /// otherwise only the image indexes at the end are set. Frame-manager items get only the host's
    /// select handlers, while source and target toolbar items also get On_Selected and
    /// On_Unselected, which show their tooltips. The numbers are indexes into the borrowed small
    /// icon list.
    /// </summary>
    private void OnRangierungLoad(object sender, System.EventArgs e)
    {
      Panel formParent = this.Parent as Panel;
      if (formParent != null && formParent.Parent is MainFrame)
      {
        MainFrame mainFrame = formParent.Parent as MainFrame;
        m_SmallIconList = mainFrame.SmallIconList;
        m_LargeIconList = mainFrame.LargeIconList;

        foreach (BarItem item in m_FrameManager.Items)
        {
          item.ImageList = m_SmallIconList;
          item.LargeImageList = m_LargeIconList;

          item.Selected += new EventHandler(mainFrame.On_BarItem_Selected);
          item.Unselected += new EventHandler(mainFrame.On_BarItem_Unselected);
        }

        foreach (BarItem item in m_ToolBar_Source.Items)
        {
          item.ImageList = m_SmallIconList;
          item.LargeImageList = m_LargeIconList;

          item.Selected += new EventHandler(mainFrame.On_BarItem_Selected);
          item.Unselected += new EventHandler(mainFrame.On_BarItem_Unselected);
          item.Selected += new EventHandler(On_Selected);
          item.Unselected += new EventHandler(On_Unselected);
        }
        foreach (BarItem item in m_ToolBar_Target.Items)
        {
          item.ImageList = m_SmallIconList;
          item.LargeImageList = m_LargeIconList;

          item.Selected += new EventHandler(mainFrame.On_BarItem_Selected);
          item.Unselected += new EventHandler(mainFrame.On_BarItem_Unselected);
          item.Selected += new EventHandler(On_Selected);
          item.Unselected += new EventHandler(On_Unselected);
        }
        m_DockingManager.ImageList = m_SmallIconList;
        m_DockingManager.SetDockIcon(this.m_Panel_Properties, 45);
        m_DockingManager.SetDockIcon(this.m_Panel_Source, 46);
        m_DockingManager.SetDockIcon(this.m_Panel_Target, 47);
				m_DockingManager.SetDockIcon(this.m_Panel_TreeView, 48);

				// Add Reassign to edit menu.
			  (m_MenuTable["Edit"] as ArrayList).Add(mainFrame.StationReassignVirtualMACAddressesMenuItem);
     }

      m_barItem_Source_Plazieren.ImageIndex = 46;
      m_barItem_Source_ExpandTree.ImageIndex = 11;
      m_barItem_Source_CollapseTree.ImageIndex = 12;
      m_barItem_Target_Plazieren.ImageIndex = 47;
      m_barItem_Target_Expand.ImageIndex = 11;
      m_barItem_Target_Collapse.ImageIndex = 12;
      m_BarItem_Insert_Source.ImageIndex = 46;
      m_BarItem_Insert_Target.ImageIndex = 47;
    }

    /// <summary>
    /// Mirrors the form's Enabled state onto its view menu and filter items, so they grey out
    /// together with the form. m_BarItem_Insert_LGroup is set to disabled on every change,
    /// whichever way Enabled goes.
    /// </summary>
    private void Rangierung_EnabledChanged(object sender, System.EventArgs e)
    {
      if (sender is Form)
      {
        Form frmRangierung = sender as Form;

        m_ParentBarItem_View_Filter.Enabled                 = frmRangierung.Enabled;
        m_ComboBox_ToolBar_Filter.Enabled                   = frmRangierung.Enabled;
        m_BarItem_View_Eigenschaftenfenster.Enabled         = frmRangierung.Enabled;
        m_BarItem_View_Quellkatalog.Enabled                 = frmRangierung.Enabled;
        m_BarItem_View_Stationsexplorer.Enabled             = frmRangierung.Enabled;
        m_BarItem_View_Zielkatalog.Enabled                  = frmRangierung.Enabled;
        m_BarItem_RestoreDockings.Enabled                   = frmRangierung.Enabled;
        m_BarItem_Insert_LGroup.Enabled                     = false;

        m_Label_Connections.BackColor                       = SystemColors.Control;
        m_Label_Connections.ForeColor                       = SystemColors.ControlText;
      }
    }

    private void Rangierung_VisibleChanged(object sender, System.EventArgs e)
    {
      // it is necessary to set the appropriate rights for the selected tree node
      // this event is only for the station explorer selection
      MainFrame mainframe = MainFrame.GetMe(this);
      if (mainframe == null)
      {
        return;
      }

      // With no selection there is nothing to grant, so the host's item states are left as they
      // are.
      if (!this.Visible || m_StationExplorer==null || m_StationExplorer.SelectedNodes==null)
      {
        return;
      }

      // Both host items start disabled and are enabled only if a selected node's tag is exactly
      // SclSubstation. The GetType comparison means a subclass of SclSubstation does not count.
      mainframe.StationImportSubstationSectionContextMenuItem.Enabled = false;
    	mainframe.StationReassignVirtualMACAddressesMenuItem.Enabled = false;
			foreach (TreeListViewNode node in m_StationExplorer.SelectedNodes)
      {
				if (node.Tag != null && node.Tag.GetType() == typeof( Siemens.Siprotec.SclNET.SclSubstation ))
        {
          mainframe.StationImportSubstationSectionContextMenuItem.Enabled = true;
					mainframe.StationReassignVirtualMACAddressesMenuItem.Enabled = true;
          return;
        }  
      }
    }

    private void m_DockingManager_DockAllow(object sender, Syncfusion.Windows.Forms.Tools.DockAllowEventArgs arg)
    {
    }

    /// <summary>
    /// Keeps a view menu item's check mark in line with its panel. Each docked panel's Tag holds
    /// the BarItem that toggles it, and the item shows as checked while the panel is pinned rather
    /// than auto-hidden. Changes that affect several controls at once are ignored.
    /// </summary>
    private void OnDockingManager_DockStateChanged(object sender, Syncfusion.Windows.Forms.Tools.DockStateChangeEventArgs arg)
    {
      DockingManager mgr = sender as DockingManager;

            if (arg != null && arg.Controls != null && arg.Controls.Length == 1)
            {
                Panel control = arg.Controls[0] as Panel;
                if (control.Tag == null)
                {
                    return;
                }

                BarItem barItem = control.Tag as BarItem;
                barItem.Checked = !mgr.GetAutoHideMode(control);
            }
    }

    /// <summary>
    /// The reverse of OnDockingManager_DockStateChanged: the clicked item's Tag holds the panel,
    /// whose auto-hide mode is flipped. The check mark is then read back from the docking manager,
    /// not from the item's old state.
    /// </summary>
    private void OnViewSideBarHide_Click(object sender, System.EventArgs e)
    {
      BarItem item = sender as BarItem;
      if( item == null )
        return;

      Panel window = item.Tag as Panel;
      if( window == null )
        return;
      m_DockingManager.SetAutoHideMode( window, !m_DockingManager.GetAutoHideMode( window ) );
      item.Checked = !m_DockingManager.GetAutoHideMode( window );
			
    }

    private void On_RestoreDockings_Click( object sender, EventArgs e )
    {
      if( sender is BarItem && sender as BarItem == m_BarItem_RestoreDockings )
      {
        DockingManager mgr = m_DockingManager;
        // Reloading the designer layout is paired with switching expert mode off and pruning the
        // tree, so the restored view starts in its default mode.
        mgr.LoadDesignerDockState();
				m_barItem_View_Expertnmodus.Checked = false;
				ChangeTreeForExpertenmodus(m_StationExplorer.Nodes, m_barItem_View_Expertnmodus.Checked);
      }
    }

    private void On_ClipboardAction(object sender, GridCutPasteEventArgs e)
    {
      // Because event systm does not work correctly due to CutPaste-Dll:
      // Clear value of e.Result.
      e.Handled = true;
      // With Handled true and Result false, the grid is told the clipboard action was dealt with
      // but did nothing, so it does not run its own cut or paste.
      e.Result = false;
		}

		private void On_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Escape)
				this.ClearCCMemory();
		}

		private void On_DockingManager_DockControlActivated(object sender, DockActivationChangedEventArgs arg)
		{
			Panel pnlCatalog = arg.Control as Panel;
			if (pnlCatalog == null)
				return;
			// SearchControl picks the control inside the activated panel that should receive
			// focus. Setting ActiveControl as well as calling Focus makes the form remember that
			// control as its active one.
			Control mainControl = SearchControl(pnlCatalog);
			if (mainControl != null)
			{
				mainControl.Focus();
				this.ActiveControl = mainControl;			
			}
			return;
		}

		/// <summary>
		/// Flips the check mark first, then pushes the new state to the host's reassign item
		/// visibility and IsExpertMode, and prunes or reloads the tree to match.
		/// </summary>
		private void On_BarItem_View_Expertenmodus_Click(object sender, EventArgs e)
		{
			m_barItem_View_Expertnmodus.Checked = !m_barItem_View_Expertnmodus.Checked;
			MainFrame.GetMe(this).StationReassignVirtualMACAddressesMenuItem.Visible = m_barItem_View_Expertnmodus.Checked;
			MainFrame.GetMe(this).IsExpertMode = m_barItem_View_Expertnmodus.Checked;
			this.ChangeTreeForExpertenmodus(m_StationExplorer.Nodes, m_barItem_View_Expertnmodus.Checked);
			// Only the first selected node is shown in the property grid. A root node has no
			// parent, so parentTag stays null for it.
			if (m_StationExplorer.SelectedNodes != null && m_StationExplorer.SelectedNodes.Length > 0)
			{
				TreeListViewNode treenode = m_StationExplorer.SelectedNodes[0];
				object parentTag = null;
				if (treenode != null && treenode.Parent != null)
				{
					parentTag = treenode.Parent.Tag;
				}
				PropertyGridFactory.RangierungSelObj(m_StationExplorer.SelectedNodes[0].Tag, m_barItem_View_Expertnmodus.Checked, parentTag);	
			}
		}

		/// <summary>
		/// Recursive walk over a node collection. GOOSE and report application nodes are handled by
		/// CheckGooseChilds or CheckReportChilds and are not descended into, because their children
		/// are data sets that get cleared or reloaded. Any other node is recursed into. Every node
		/// must have a non-null Tag, since GetType is called on it. BeginUpdate and EndUpdate calls
		/// nest once per recursion level and stay balanced.
		/// </summary>
		private void ChangeTreeForExpertenmodus(TreeListViewNodeCollection coll, bool isExpert)
		{
			if (coll == null)
				return;

			m_StationExplorer.BeginUpdate();
			for (int i = 0; i < coll.Count; i++)
			{
			  TreeListViewNode node = coll[i];

				bool checked_ = false;
			  if (node.Tag.GetType() == typeof(Goose3rdPartyApplication) || node.Tag.GetType() == typeof(GooseSiemensApplication))
				{
					CheckGooseChilds(ref node, isExpert);
					checked_ = true;
			  }
				else if (node.Tag.GetType() == typeof(Report3rdPartyApplication) || node.Tag.GetType() == typeof(ReportSiemensApplication))
				{
					CheckReportChilds(ref node, isExpert);
					checked_ = true;
			  }

				if (!checked_)
				{
				  this.ChangeTreeForExpertenmodus(node.Nodes, isExpert);
			  }
			}
		  m_StationExplorer.EndUpdate();
 		}

		private void CheckGooseChilds(ref TreeListViewNode node, bool isExpert)
		{
			this.CheckCtrlApplocationChilds(ref node, isExpert, SclClassIdNet.GOOSE);
		}

		private void CheckReportChilds(ref TreeListViewNode node, bool isExpert)
		{
			this.CheckCtrlApplocationChilds(ref node, isExpert, SclClassIdNet.RPT);
		}

		/// <summary>
		/// The type argument picks which base class the node's Tag is cast to for its data-set
		/// count, so the tag must match it. In expert mode, a collapsed node with data sets is
		/// marked as having unloaded children, so they are loaded when it is next expanded. For
		/// example, two data sets, expert mode and a collapsed node lead to the lazy mark. In every
		/// other case, including non-expert mode, zero data sets or an already expanded node, the
		/// node's children are removed.
		/// </summary>
		private void CheckCtrlApplocationChilds(ref TreeListViewNode node, bool isExpert, SclClassIdNet type)
		{
			if (node != null)
			{
				int iDataSets;
				if (type == SclClassIdNet.GOOSE)
				{
			    iDataSets = ((GooseApplicationBase)node.Tag).DataSets.Length;
				}
				else
				{
			    iDataSets = ((ReportApplicationBase)node.Tag).DataSets.Length;
				}
			  
		   m_StationExplorer.BeginUpdate();
			  if (iDataSets > 0 && isExpert != false && !node.IsExpanded)
			  {
          node.Nodes.HasUnloadedChilds = true;
         }
			  else
			  {
				 node.Nodes.Clear();
			  }
			  m_StationExplorer.EndUpdate();
			  
		  }
		}

	  /// <summary>
	  /// Collects every node depth-first, then refills the tree content through
	  /// UpdateContentOfTree. Every SclSubstation node found is refilled, but only the first
	  /// SclSubNetwork. For a node order of substation S, subnetwork N1, subnetwork N2, S and N1
	  /// are refilled, and the loop stops on reaching N2.
	  /// </summary>
	  private void ChangeTreeForExpertenmodus()
	  {
      ArrayList allNodes = new ArrayList();
      foreach (TreeListViewNode rootNode in m_StationExplorer.Nodes)
      {
        this.SeekAllChildren(rootNode, ref allNodes);
      }

      bool substationUpdated = false;
      bool networkUpdated = false;
      foreach (TreeListViewNode node in allNodes)
      {
        if (node.Tag.GetType() == typeof(SclSubstation))
        {
          this.UpdateContentOfTree(node);
          substationUpdated = true;
        }
        else if (node.Tag.GetType() == typeof(SclSubNetwork))
        {
          if (substationUpdated && networkUpdated)
          {
            break;
          }

          if (!networkUpdated)
          {
            this.UpdateContentOfTree(node);
            networkUpdated = true;
          }
        }
      }
    }


    /// <summary>
    /// Fills the node inside one update batch and then expands it, so the freshly filled children
    /// are shown together.
    /// </summary>
    private void UpdateContentOfTree(TreeListViewNode node)
    {
		  m_StationExplorer.BeginUpdate();
      this.UpdateContentOfNode(node);
      node.Expand();
		  m_StationExplorer.EndUpdate();
    }

    /// <summary>
    /// Substations get their report content through FillInfoReport and subnetworks their GOOSE
    /// content through FillGOOSE. Tags of any other type are left alone.
    /// </summary>
    private void UpdateContentOfNode(TreeListViewNode node)
    {
      if (node.Tag.GetType() == typeof(SclSubstation))
      {
        FillInfoReport(node);
      }
      else
      {
        if (node.Tag.GetType() == typeof(SclSubNetwork))
        {
          FillGOOSE(node);
        }
      }
    }

    /// <summary>
    /// Adds the starting node only when the list is still empty, so with several roots only the
    /// first root itself is listed. Each node is fully expanded before its children are read, so
    /// children that load on expansion are present. Nodes are appended in pre-order.
    /// </summary>
    private bool SeekAllChildren(TreeListViewNode node, ref ArrayList allNodes)
    {
      if (allNodes.Count == 0)
      {
        allNodes.Add(node);
      }

      node.ExpandAll();

      if (node.Nodes.Count == 0)
      {
        return false;
      }

      foreach (TreeListViewNode child in node.Nodes)
      {
        allNodes.Add(child);
        bool found = this.SeekAllChildren(child, ref allNodes);
        if (found)
        {
          return true;
        }
      }
      return false;
    }

    #endregion

		#region IMergeMenu Members

    /// <summary>
    /// Returns a fresh object array copied from the stored list, so callers cannot change
    /// m_MenuTable through it. An unknown menu name gives null.
    /// </summary>
    public object[] GetMenu(string menu)
    {
      if (!m_MenuTable.ContainsKey(menu))
        return null;

      ArrayList arr = m_MenuTable[menu] as ArrayList;
      return arr.ToArray(typeof(object)) as object[];
    }

    /// <summary>
    /// Returns the main frames mainbarmanager. Needed to integrate security levels.
    /// </summary>
    /// <returns>The mainframes main bar manager or null if the mainframe is not found.</returns>
    [CLSCompliant(false)]
    public MainFrameBarManager GetMainFrameBarManager()
    {
      return m_FrameManager;
    }

    /// <summary>
    /// Returns the items the host treats as group starts within the named menu. The lists are built
    /// anew on each call, and the host's reassign item is fetched through MainFrame.GetMe, so a
    /// host must be found. Other menu names give null.
    /// </summary>
    public object[] GetGroupBegins(string menu)
    {
      switch (menu)
      {
        case "View":
          return new object[] {   m_ParentBarItem_View_Filter,
                                  m_BarItem_View_Stationsexplorer };

        case "Edit":
            return new object[] {         m_BarItem_Cut, 
                                          m_BarItem_Complete,
                                          MainFrame.GetMe(this).StationReassignVirtualMACAddressesMenuItem,
                                          m_BarItem_Delete,
                                          m_BarItem_Rename};

        case "Insert":
            return new object[] {         m_BarItem_Insert_Source,
                                          m_BarItem_Complete };
        case "Toolbar":
            return new object[] {         m_BarItem_Cut, 
                                          MainFrame.GetMe(this).StationReassignVirtualMACAddressesMenuItem,
                                          m_ComboBox_ToolBar_Filter};
      }

      return null;
    }

    /// <summary>
    /// A new array on each call. It includes the host's reassign item, so a MainFrame must be
    /// reachable from this form.
    /// </summary>
    public object[] GetToolbarItems()
    {
      object[] Items = new object[] {  m_BarItem_Cut, 
                                       m_BarItem_Copy,
                                       m_BarItem_Paste,
                                       m_BarItem_Delete,
                                       MainFrame.GetMe(this).StationReassignVirtualMACAddressesMenuItem,
                                       m_ComboBox_ToolBar_Filter};

      return Items;
    }

		/// <summary>
		/// Prints the connection grid under a subheader made from the label text and the first
		/// selected node's application name. GOOSE applications are prefixed with their parent
		/// node's text; for label text "X", parent "Net1" and application "App1", the result is "X:
		/// Net1/App1". A missing name or parent becomes "?". Returns null when nothing is selected
		/// or the node's tag is not an ApplicationBase.
		/// </summary>
		public object[] GetObjectsToPrint()
		{
			if (m_StationExplorer == null || m_StationExplorer.SelectedNodes == null || m_StationExplorer.SelectedNodes.Length < 1)
			{
				return null;
			}

			TreeListViewNode node = m_StationExplorer.SelectedNodes[0];
			ApplicationBase appBase = node == null ? null : node.Tag as ApplicationBase;
			string subHeader = appBase == null ? "?" : appBase.Name;
			if (appBase is GooseApplicationBase)
			{
				node = node == null ? null : node.Parent;
				subHeader = (node == null ? "?" : node.Text) + "/" + subHeader;
			}
			subHeader = m_Label_Connections.Text + ": " + subHeader;
			
			if (appBase != null)
			{
				return new object[] { new PrintingObject(m_GridControl_Connections, subHeader) };
			}

			return null;
		}

		/// <summary>
		/// Builds the context menu items for the tree that was right-clicked; an empty list means
		/// no menu entries. In the station explorer exactly one tagged node must be selected.
		/// Substations get insert plus the host's import and reassign items, applications other
		/// than SiemensDataSetApplication get delete, and subnetworks get insert. The
		/// ApplicationBase test comes before SclSubNetwork, so an application tag never reaches the
		/// subnetwork branch.
		/// </summary>
		public ArrayList TLV_ContextMenu( TreeListView tlv )
    {
      ArrayList list = new ArrayList();

      // station
      if (tlv == m_StationExplorer)
      {
        // determine selected treeListViewItem
        TreeListViewNode[] nodeList = tlv.SelectedNodes;
        if (nodeList != null && nodeList.Length == 1 && nodeList[0].Tag != null)
        {
          object o = nodeList[0].Tag;

          if (o is SclSubstation)
          {
            list.Add( this.m_BarItem_Insert_IR_Group_C );
						MainFrame mf = this.Parent.Parent as MainFrame;
						if (mf != null)
						{
              // add to context menu
							list.Add( mf.StationImportSubstationSectionContextMenuItem);
							list.Add( mf.StationReassignVirtualMACAddressesMenuItem);
						}
          }
          else if (o is ApplicationBase && !(o is SiemensDataSetApplication))
          {
            list.Add( this.m_BarItem_Delete ); 
          }
          else if (o is SclSubNetwork)
          {
            list.Add( this.m_BarItem_Insert_LGroup_C );
          }
        }
      }
      // source or target catalog
      else if (tlv == m_SourceCatalog || tlv == m_TargetCatalog)
      {
        // determine selected treeListViewItem
        TreeListViewNode[] nodeList = tlv.SelectedNodes;
        // In the catalogs any non-empty selection offers the matching placement item, but only
        // while it is enabled, so a disabled command never appears in the menu.
        if (nodeList != null && nodeList.Length >= 1)
        {
          BarItem item = (tlv == m_SourceCatalog) ? m_barItem_Source_Plazieren : m_barItem_Target_Plazieren;
          bool itemEnabled = item.Enabled;

          if (itemEnabled)
          {
            list.Add(item);
          }
        }
      }

      return list;
    }

    public ArrayList TLV_ContextMenuGroups( TreeListView tlv )
    {
      return null;
    }
    #endregion

    /// <summary>
    /// Handles a pick from either the toolbar combo box or a filter menu item and keeps the two in
    /// step. Matching drops the '&amp;' mnemonic markers, so menu text "&amp;Foo" matches combo
    /// choice "Foo". The index of the matching combo choice selects the filter. If nothing matches,
    /// iIndex stays -1 and the current filter is kept.
    /// </summary>
    private void On_Filter_Selected(object sender, EventArgs e)
    {
      int iIndex = -1;

      if (sender is ComboBoxBarItem)
      {
        // Setzen des ComboBoxitems auf EIN
        ComboBoxBarItem cBoxBarItem = sender as ComboBoxBarItem;
        foreach (BarItem item in m_ParentBarItem_View_Filter.Items)
        {
          if ( item.Text.Replace("&", "") == cBoxBarItem.TextBoxValue)
            item.Checked = true;
          else
            item.Checked = false;
        }

        // Index der selektierten ComboBox
        for (int i = 0; i < cBoxBarItem.ChoiceList.Count; i++)
        {
          string strChoice = (string)cBoxBarItem.ChoiceList[i];
          if (strChoice == cBoxBarItem.TextBoxValue)
          {
            iIndex = i;
            break;
          }
        }
      }
      else if (sender is BarItem && !(sender is ComboBoxBarItem))
      {
        BarItem barItem = sender as BarItem;
        foreach (BarItem item in m_ParentBarItem_View_Filter.Items)
        {
          item.Checked = false;
        }
        barItem.Checked = true;

        for (int i = 0; i < m_ComboBox_ToolBar_Filter.ChoiceList.Count; i++)
        {
          string strChoice = (string)m_ComboBox_ToolBar_Filter.ChoiceList[i];
          if (strChoice == barItem.Text.Replace("&", ""))
          {
            m_ComboBox_ToolBar_Filter.TextBoxValue = strChoice;
            iIndex = i;
            break;
          }
        }
      }


      if (iIndex >= 0)
      {
        // The white-list filter is reset before the row filter is applied, so the two filters do
        // not combine. m_FilterIndex remembers the index last applied.
        m_ConnectionList.FilterWhiteList(null, null);

        FilterList(iIndex);            

        m_FilterIndex = iIndex;
      }
    }

    /// <summary>
    /// Each index filters the "Quelle" and "Ziel" columns by empty or non-empty pairs. Index 1
    /// needs both filled, 2 needs only "Quelle" filled and 3 needs only "Ziel" filled.
    /// </summary>
    private void FilterList(int selindex)
    {
      if (selindex >= 0)
      {
        switch (selindex)
        {
          // Subnetz angeschlossen
          case 1:
            m_ConnectionList.FilterRows( new string[] {"Quelle", "Ziel"}, new FilterConditions[] {FilterConditions.Not_Empty, FilterConditions.Not_Empty});
            break;

          // Subnetz nicht angeschlossen
          case 2:
            m_ConnectionList.FilterRows( new string[] {"Quelle", "Ziel"}, new FilterConditions[] {FilterConditions.Not_Empty, FilterConditions.Empty});
            break;

          // keine Subnetz (uninitalisiert)
          case 3:
            m_ConnectionList.FilterRows( new string[] {"Quelle", "Ziel"}, new FilterConditions[] {FilterConditions.Empty, FilterConditions.Not_Empty});
            break;

          // alle Verbindungen anzeigen / wieder eliminieren
          default:
            // The array is created with its single element at the enum's default (zero) value.
            // Indexes 0 and anything above 3 land here.
            m_ConnectionList.FilterRows( new string[] {"Quelle"}, new FilterConditions[1]);
            break;
        }
      }
    }

		/// <summary>
		/// Works out which toolbar owns the item so that the tooltip is attached to that control.
		/// An item not found on the source toolbar is taken to belong to the target toolbar. The
		/// tooltip is switched off before the new text is set and switched on again afterwards, so
		/// the new text is shown.
		/// </summary>
		private void On_Selected(object sender, System.EventArgs e)
		{
			BarItem selectedItem = sender as BarItem;
			if (selectedItem == null || m_ToolTip == null)
				return;

			Control toolBar = null;
			foreach (BarItem ToolbarItem in m_ToolBar_Source.Items)
			{
				if (ToolbarItem == selectedItem)
				{
					toolBar = m_ToolBar_Source;
					break;
				}
			}
			if (toolBar == null)
				toolBar = m_ToolBar_Target;

			if (m_ToolTip.Active == true)
				m_ToolTip.Active = false;
			m_ToolTip.SetToolTip((toolBar == null)? m_ToolBar_Target : toolBar, selectedItem.Tooltip);
			m_ToolTip.Active = true;
		}

		private void On_Unselected(object sender, System.EventArgs e)
		{
			if (m_ToolTip != null)
			{
				if (m_ToolTip.Active == true)
					m_ToolTip.Active = false;
			}
		}

    /// <summary>
    /// Sets the help file first, then re-registers through HelpMapping each control's keyword
    /// already stored in the provider, so the keywords point into the new help namespace.
    /// </summary>
    public void SetupHelpProvider(string helpNamespace)
    {
      m_HelpProvider.HelpNamespace = helpNamespace;
      HelpMapping.SetHelpForKey( ref this.m_HelpProvider, this, m_HelpProvider.GetHelpKeyword(this) );
      HelpMapping.SetHelpForKey( ref this.m_HelpProvider, this.m_Panel_TreeView, m_HelpProvider.GetHelpKeyword(this.m_Panel_TreeView) );
      HelpMapping.SetHelpForKey( ref this.m_HelpProvider, this.m_StationExplorerGrid , m_HelpProvider.GetHelpKeyword(this.m_StationExplorerGrid) );
      HelpMapping.SetHelpForKey( ref this.m_HelpProvider, this.m_Label_Connections, m_HelpProvider.GetHelpKeyword(this.m_Label_Connections) );
      HelpMapping.SetHelpForKey( ref this.m_HelpProvider, this.m_GridControl_Connections, m_HelpProvider.GetHelpKeyword(this.m_GridControl_Connections) );
      HelpMapping.SetHelpForKey( ref this.m_HelpProvider, this.m_Panel_Source, m_HelpProvider.GetHelpKeyword(this.m_Panel_Source) );
      HelpMapping.SetHelpForKey( ref this.m_HelpProvider, this.m_GridControl_Source, m_HelpProvider.GetHelpKeyword(this.m_GridControl_Source) );
      HelpMapping.SetHelpForKey( ref this.m_HelpProvider, this.m_Panel_Target, m_HelpProvider.GetHelpKeyword(this.m_Panel_Target) );
      HelpMapping.SetHelpForKey( ref this.m_HelpProvider, this.m_GridControl_Target, m_HelpProvider.GetHelpKeyword(this.m_GridControl_Target) );
      HelpMapping.SetHelpForKey( ref this.m_HelpProvider, this.m_Panel_Properties, m_HelpProvider.GetHelpKeyword(this.m_Panel_Properties));
      HelpMapping.SetHelpForKey( ref this.m_HelpProvider, this.m_PropertyGrid, m_HelpProvider.GetHelpKeyword(this.m_PropertyGrid) );
    }

    /// <summary>
    /// Turns F1 help on or off for every listed panel, grid and toolbar and for the form itself in
    /// one call.
    /// </summary>
    public void EnableHelpProvider(bool onOff)
    {
      this.m_HelpProvider.SetShowHelp(this.m_Panel_TreeView, onOff);
      this.m_HelpProvider.SetShowHelp(this.m_StationExplorerGrid, onOff);
      this.m_HelpProvider.SetShowHelp(this.m_Label_Connections, onOff);
      this.m_HelpProvider.SetShowHelp(this.m_GridControl_Connections, onOff);
      this.m_HelpProvider.SetShowHelp(this.m_Panel_Properties, onOff);
      this.m_HelpProvider.SetShowHelp(this.m_PropertyGrid, onOff);
      this.m_HelpProvider.SetShowHelp(this.m_Panel_Source, onOff);
      this.m_HelpProvider.SetShowHelp(this.m_GridControl_Source, onOff);
      this.m_HelpProvider.SetShowHelp(this.m_Panel_Target, onOff);
      this.m_HelpProvider.SetShowHelp(this.m_GridControl_Target, onOff);
      this.m_HelpProvider.SetShowHelp(this.m_ToolBar_Source, onOff);
      this.m_HelpProvider.SetShowHelp(this.m_ToolBar_Target, onOff);
      this.m_HelpProvider.SetShowHelp(this, onOff);
    }
    /// <summary>
    /// Maps the selected object's type name to a keyword-index topic for the properties panel and
    /// its grid. Any type name not listed leaves the keyword empty, and that empty keyword is still
    /// set on both controls.
    /// </summary>
    private void setHelpKeyWordForProperties(string objectTypeName)
    {
      string keyWord = string.Empty;

      switch (objectTypeName)
      {
        case "SclSubstation":
          keyWord = @"Eigenschaften\Eigenschaften_Station.htm";
          break;
        case "SclSubNetwork":
          keyWord = @"Eigenschaften\Eigenschaften_Subnetz.htm";
          break;
        case "Goose3rdPartyApplication":
        case "GooseSiemensApplication":
        case "SiemensDataSetApplication":
          keyWord = @"Eigenschaften\Eigenschaften_Anwendung.htm";
          break;
      }

      this.m_HelpProvider.SetHelpKeyword(this.m_Panel_Properties, keyWord);
      this.m_HelpProvider.SetHelpNavigator(this.m_Panel_Properties, HelpNavigator.KeywordIndex);

      this.m_HelpProvider.SetHelpKeyword(this.m_PropertyGrid, keyWord);
      this.m_HelpProvider.SetHelpNavigator(this.m_PropertyGrid, HelpNavigator.KeywordIndex);
    }
  }
}
