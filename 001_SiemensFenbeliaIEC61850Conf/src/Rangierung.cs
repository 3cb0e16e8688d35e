/*
 * Builds the docked allocation window of the IEC 61850 configurator: a station explorer tree, a
 * connection grouping list, source and target catalog trees and a property grid, each wrapped
 * around a Syncfusion grid and wired to its handlers in the constructor. The constructor also
 * subscribes the form to long-lived publishers (SCD root changes, SCL child-count, item and move
 * notifications, allocation changes, session save and restore), and Dispose removes those
 * subscriptions so the publishers stop holding the form. Menu bar items are grouped by
 * frame-manager category into m_MenuTable. Layout travels through SessionManager:
 * RequestProjectSessionData packs column widths, tree expansion, selection, filter index, expert
 * mode and dock layout into a Hashtable memento, and RestoreProjectSessionData reads the same keys
 * back, skipping any that are absent.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

using Syncfusion.Windows.Forms.Tools;
using Syncfusion.Windows.Forms.Tools.XPMenus;
using Syncfusion.Windows.Forms.Grid;


using Siemens.Siprotec.SclNET;

using Siemens.PTD.Controls;
using Siemens.PTD.CommandHandling;

using Siemens.Fenbelia.IEC61850Logic;
using Siemens.Fenbelia.IEC61850Logic.Control;
using Siemens.Fenbelia.IEC61850Logic.SclToolkit;
using Siemens.Fenbelia.IEC61850Logic.SyskonObjects;
using Siemens.Fenbelia.IEC61850Msg;
using Siemens.Fenbelia.IEC61850Conf.SessionMemory;

namespace Siemens.Fenbelia.IEC61850Conf {
	public partial class Rangierung : Form, IMergeMenu, ISupportTLVContextMenu, ISupportGLContextMenu, IProvideContext 
{

	#region Member Variables
	private DockingManager m_DockingManager;
	private DockingClientPanel m_DockingClientPanel;
	private Siemens.PTD.Controls.TreeListView m_StationExplorer;
	private Panel m_Panel_Properties;
	private Syncfusion.Windows.Forms.Grid.GridControl m_StationExplorerGrid;
	private PropertyGrid m_PropertyGrid;
	private Panel m_Panel_Source;
	private Panel m_Panel_Target;
	private Label m_Label_Connections;
	private Siemens.PTD.Controls.GroupingList m_ConnectionList;
	private Syncfusion.Windows.Forms.Grid.GridControl m_GridControl_Connections;
	private Syncfusion.Windows.Forms.Grid.GridControl m_GridControl_Source;
	private XPToolBar m_ToolBar_Source;
	private XPToolBar m_ToolBar_Target;
	private Syncfusion.Windows.Forms.Grid.GridControl m_GridControl_Target;
	private Panel m_Panel_TreeView;
	private MainFrameBarManager m_FrameManager;
	private BarItem m_BarItem_View_Stationsexplorer;
	private BarItem m_BarItem_View_Eigenschaftenfenster;
	private BarItem m_BarItem_View_Zielkatalog;
	private BarItem m_BarItem_View_Quellkatalog;
	private BarItem m_BarItem_Paste;
	private BarItem m_BarItem_Copy;
	private BarItem m_BarItem_Cut;
	private BarItem m_BarItem_Delete;
	private BarItem m_BarItem_Rangiert;
	private BarItem m_BarItem_NichtRangiert;
	private ParentBarItem m_ParentBarItem_View_Filter;
	private ComboBoxBarItem m_ComboBox_ToolBar_Filter;
	private System.ComponentModel.IContainer components;
	private BarItem m_BarItem_NoFilter;
	private BarItem m_BarItem_RestoreDockings;
	private BarItem m_BarItem_Insert_LGroup;
	private BarItem m_BarItem_Rename;
	private BarItem m_BarItem_Publiziert;
	/// <summary>
	/// Maps a frame-manager category name to an ArrayList of the BarItems in that category; it is
	/// filled once in the constructor.
	/// </summary>
	private Hashtable m_MenuTable = null;
	private ImageList m_SmallIconList;
	private BarItem m_barItem_Source_Plazieren;
	private BarItem m_barItem_Source_ExpandTree;
	private BarItem m_barItem_Source_CollapseTree;
	private BarItem m_barItem_Target_Plazieren;
	private BarItem m_barItem_Target_Expand;
	private BarItem m_barItem_Target_Collapse;
	private ImageList m_LargeIconList;
	private BarItem m_BarItem_Complete;
	private BarItem m_BarItem_Insert_IR_Group;
	private HelpProvider m_HelpProvider;
	private Hashtable m_CatalogCaching;
	private Siemens.PTD.Controls.TreeListView m_SourceCatalog;
	private Panel m_Panel_ConnectionList;
	private Panel m_Panel_Target_Back;
	private Panel m_Panel_Source_Back;
	private ToolTip m_ToolTip;
	private BarItem m_BarItem_Insert_LGroup_C;
	private BarItem m_BarItem_Insert_IR_Group_C;
	private Siemens.PTD.Controls.TreeListView m_TargetCatalog;
	/// <summary>
	/// Seeded with the current DateTime ticks in the constructor.
	/// </summary>
	private long m_UpdateCounter;
	/// <summary>
	/// Four fixed catalog keys: a source and a destination entry each for IR and GOOSE.
	/// </summary>
	private readonly string[] m_CatalogKeys = new string[] { "IR_Source", "IR_Dest", "GOOSE_Source", "GOOSE_Dest" };
	private BarItem m_BarItem_Insert_Source;
	private BarItem m_BarItem_Insert_Target;
	private BarItem m_barItem_View_Expertnmodus;
	/// <summary>
	/// Position of the active filter in the filter choice list; it starts at 0 and is saved under
	/// the "Filter" session key.
	/// </summary>
	int m_FilterIndex;
	bool m_IsSelectedNodeInTreeDataSet;

	String m_CCColumn = String.Empty;
	bool m_CCCopy;
	ApplicationBase m_CCAppBase;
	SclContainer m_CCSubnetStation;
	/// <summary>
	/// Both lists start empty rather than null, so code that reads them needs no null check before
	/// the first fill.
	/// </summary>
	ArrayList m_CCNodes = new ArrayList();
	ArrayList m_CCAllocations = new ArrayList();
	#endregion

		

	/// <summary>
	/// Creates the four views, links menu items to panels, builds the menu table and subscribes
	/// every handler; all later behaviour depends on the wiring done here.
	/// </summary>
	public Rangierung() {

		// Must run first, because every following statement dereferences controls that the
		// designer code creates.
		InitializeComponent();



		// Dock captions come from MessageTable titles looked up by key, not from literal text.
		m_DockingManager.SetDockLabel(m_Panel_TreeView, MessageTable.GetTitle("Rangierung.Tree"));
		m_DockingManager.SetDockLabel(m_Panel_Properties, MessageTable.GetTitle("Rangierung.Properties"));
		m_DockingManager.SetDockLabel(m_Panel_Source, MessageTable.GetTitle("Rangierung.Source"));
		m_DockingManager.SetDockLabel(m_Panel_Target, MessageTable.GetTitle("Rangierung.Target"));

		m_UpdateCounter = DateTime.Now.Ticks;

		m_FilterIndex = 0;


		//StationExplore
		m_StationExplorer = new TreeListView(m_StationExplorerGrid, this);
		// The station explorer shows one column; its nodes can only be moved by drag and drop,
		// never copied.
		m_StationExplorer.AddColumn("Name");

		m_StationExplorer.DragDropAllowed = true;
		m_StationExplorer.DragDropEffect = DragDropEffects.Move;


		m_StationExplorer.BeforeExpand += new Siemens.PTD.Controls.EventHandlerExpandCollapseNode(On_StationExplorer_BeforeExpand);
		m_StationExplorer.CreateVisualizer += new Siemens.PTD.Controls.EventHandlerCreateVisualizer(VisualizerFactory.CreateTLVVisualizer);
		m_StationExplorer.SelectedNodesEvent += new EventHandlerSelectedNodes(On_StationExplorer_SelectedNodesEvent);

		m_StationExplorer.CreateColumnHeader += new EventHandlerCreateColumnHeader(On_CreateColumnHeader);


		m_StationExplorer.QueryDrag += new Siemens.PTD.Controls.EventHandlerQueryDrag(On_StationExplorer_QueryDrag);
		m_StationExplorer.DragOver += new Siemens.PTD.Controls.EventHandlerDragOver(On_StationExplorer_DragOver);
		m_StationExplorer.DragDrop += new Siemens.PTD.Controls.EventHandlerDragDrop(On_StationExplorer_DragDrop);

        

		

		//Connectionlist
		m_ConnectionList = new GroupingList(m_GridControl_Connections, this);
		// Four columns, paired below into a source group (Quelle, QuelleText) and a target group
		// (Ziel, ZielText).
		m_ConnectionList.AddColumn("Quelle");
		m_ConnectionList.AddColumn("QuelleText");
		m_ConnectionList.AddColumn("Ziel");
		m_ConnectionList.AddColumn("ZielText");
   
		m_ConnectionList.ColumnGroup("Quelle", "QuelleText");
		m_ConnectionList.ColumnGroup("Ziel", "ZielText");
		
		m_ConnectionList.DragDropAllowed = true;
		// Unlike the station explorer, the connection list accepts both copy and move drags.
		m_ConnectionList.DragDropEffect = DragDropEffects.Copy | DragDropEffects.Move;

		m_ConnectionList.CreateColumnHeader += new EventHandlerCreateColumnHeader(On_CreateColumnHeader);
		m_ConnectionList.CreateVisualizer += new EventHandlerCreateGroupingVisualizer(VisualizerFactory.CreateGLVisualizer);
		
		m_ConnectionList.SelectedNodesEvent += new EventHandlerSelectedGroupListNodes(On_ConnectionList_SelectedNodesEvent);
		m_ConnectionList.DragDrop += new EventHandlerDragDrop(On_ConnectionList_DragDrop);
		m_ConnectionList.DragOver += new EventHandlerDragOver(On_ConnectionList_DragOver);
		m_ConnectionList.QueryDrag += new EventHandlerQueryDrag(On_ConnectionList_QueryDrag);


		m_DockingClientPanel.EnabledChanged += new EventHandler(On_EnabledChanged);
		// The handler is attached before this assignment, so On_EnabledChanged also sees this
		// first change whenever the panel was enabled at that point.
		m_DockingClientPanel.Enabled = false; // Empty initially...

        // The property grid is registered with the factory first, then reset with a null selection
        // so it starts empty.
        PropertyGridFactory.Rangierung = m_PropertyGrid;
		PropertyGridFactory.RangierungSelObj(null, false, null);


		// These subscriptions are to static or singleton publishers and are removed again in
		// Dispose.
		SclFileManager.Instance.ScdRootChanged += new EventHandler(On_ScdRootChanged);

		BasicTools.SclChildCountChanged += new SclChildCountChangedHandler(On_SclChildCountChanged);
		BasicTools.SclItemChanged += new SclItemChangedHandler(On_SclItemChanged);
		BasicTools.SclItemMoved += new SclItemMovedHandler(On_SclItemMoved);


		// Tags link each view menu item and its panel in both directions, so either one can find
		// its partner from the Tag alone.
		m_BarItem_View_Stationsexplorer.Tag = m_Panel_TreeView;
		m_BarItem_View_Eigenschaftenfenster.Tag = m_Panel_Properties;
		m_BarItem_View_Quellkatalog.Tag = m_Panel_Source;
		m_BarItem_View_Zielkatalog.Tag = m_Panel_Target;

		m_Panel_TreeView.Tag = m_BarItem_View_Stationsexplorer;
		m_Panel_Properties.Tag = m_BarItem_View_Eigenschaftenfenster;
		m_Panel_Source.Tag = m_BarItem_View_Quellkatalog;
		m_Panel_Target.Tag = m_BarItem_View_Zielkatalog;

		// The insertion order fixes the indices: 0 no filter, 1 Rangiert, 2 Publiziert, 3
		// NichtRangiert; m_FilterIndex and the combo box ChoiceList both rely on this order.
		m_ParentBarItem_View_Filter.Items.AddRange(new BarItem[]{m_BarItem_NoFilter, m_BarItem_Rangiert, m_BarItem_Publiziert, m_BarItem_NichtRangiert});
		
		if ((m_ParentBarItem_View_Filter  != null) 
		  &&(m_ParentBarItem_View_Filter.Items.Count>0) 
		  &&(m_ComboBox_ToolBar_Filter != null)
		) {
            // Mnemonic ampersands are stripped for the combo box, so a menu text such as "&Filter"
            // appears as "Filter"; the first item's text becomes the initial combo value.
            foreach (BarItem item in m_ParentBarItem_View_Filter.Items) {
                m_ComboBox_ToolBar_Filter.ChoiceList.Add(item.Text.Replace("&", ""));
			}

            m_ComboBox_ToolBar_Filter.TextBoxValue=m_ParentBarItem_View_Filter.Items[0].Text.Replace("&","");
		}

		// Starts a new menu group at the Rangiert item, which sets the no-filter entry apart from
		// the three real filters.
		m_ParentBarItem_View_Filter.BeginGroupAt(m_BarItem_Rangiert);


		// Have to set icon here due a bug in Syncfusion-Control
		m_BarItem_Insert_LGroup.ImageIndex = 35;
		m_BarItem_Insert_LGroup_C.ImageIndex = 35;
		m_BarItem_Insert_IR_Group.ImageIndex = (int) Images.GL_SAS_16_x_16;
		m_BarItem_Insert_IR_Group_C.ImageIndex = (int) Images.GL_SAS_16_x_16;



		//////////////////////////////////////////////////////////////////
		//Menübehandlung vorbereiten
		m_MenuTable = new Hashtable();

		// First pass maps each category's index to its name, so items, which only know a
		// CategoryIndex, can be grouped by name in the second pass.
		Hashtable l_CategoryTable = new Hashtable();

		foreach (String l_Category in m_FrameManager.Categories) {
			int l_CatIndex = m_FrameManager.Categories.IndexOf(l_Category);
			if (l_CatIndex >= 0) {
				l_CategoryTable.Add(l_CatIndex, l_Category);
			}
		}

		// Items whose category index has no entry in the table are left out of m_MenuTable; the
		// first item of a category creates its list and later ones are appended.
		foreach (BarItem l_Item in m_FrameManager.Items) {
			int l_CatIndex = l_Item.CategoryIndex;
			if (l_CategoryTable.ContainsKey(l_CatIndex)) {
				String l_category = l_CategoryTable[l_CatIndex] as String;
				if (!m_MenuTable.ContainsKey(l_category))
					m_MenuTable.Add(l_category, new ArrayList(new object[] { l_Item }));
				else
					(m_MenuTable[l_category] as ArrayList).Add(l_Item);
			}
		}

		//Menübehandlung vorbereiten
		//////////////////////////////////////////////////////////////////



		//SourceCatalog
		m_CatalogCaching = new Hashtable();

		// The source catalog shows the name and text columns, supports multi-selection and copy or
		// move drags, and gets expand-all and collapse-all toolbar items.
		m_SourceCatalog = new TreeListView(m_GridControl_Source, this);
		m_SourceCatalog.AddColumn("Name_Rangierung");
		m_SourceCatalog.AddColumn("SiprotecText");

		m_SourceCatalog.BarItem_ExpandAll = m_barItem_Source_ExpandTree;
		m_SourceCatalog.BarItem_CollapseAll = m_barItem_Source_CollapseTree;

		m_SourceCatalog.MultiSelection = true;

		m_SourceCatalog.DragDropAllowed = true;
		m_SourceCatalog.DragDropEffect = DragDropEffects.Copy | DragDropEffects.Move;

		m_SourceCatalog.CreateColumnHeader += new EventHandlerCreateColumnHeader(On_CreateColumnHeader);
		m_SourceCatalog.CreateVisualizer += new EventHandlerCreateVisualizer(VisualizerFactory.CreateTLVVisualizer);

		m_SourceCatalog.BeforeExpand += new EventHandlerExpandCollapseNode(On_Catalog_BeforeExpand);
		m_SourceCatalog.SelectedNodesEvent += new EventHandlerSelectedNodes(On_Catalog_SelectedNodesEvent);
		m_SourceCatalog.DoubleClick += new EventHandlerDoubleClick(On_Catalog_DoubleClick);
		m_SourceCatalog.QueryDrag += new EventHandlerQueryDrag(On_Catalog_QueryDrag);


		//TargetCatalog
		m_TargetCatalog = new TreeListView(m_GridControl_Target, this);
		m_TargetCatalog.AddColumn("Name_Rangierung");
		m_TargetCatalog.AddColumn("SiprotecText");

		m_TargetCatalog.BarItem_ExpandAll = m_barItem_Target_Expand;
		m_TargetCatalog.BarItem_CollapseAll = m_barItem_Target_Collapse;

		m_TargetCatalog.MultiSelection = true;

		m_TargetCatalog.DragDropAllowed = true;
		m_TargetCatalog.DragDropEffect = DragDropEffects.Copy | DragDropEffects.Move;

		m_TargetCatalog.CreateColumnHeader += new EventHandlerCreateColumnHeader(On_CreateColumnHeader);
		m_TargetCatalog.CreateVisualizer += new EventHandlerCreateVisualizer(VisualizerFactory.CreateTLVVisualizer);

		m_TargetCatalog.BeforeExpand += new EventHandlerExpandCollapseNode(On_Catalog_BeforeExpand);
		m_TargetCatalog.SelectedNodesEvent  += new EventHandlerSelectedNodes(On_Catalog_SelectedNodesEvent);        

		m_TargetCatalog.DoubleClick += new EventHandlerDoubleClick(On_Catalog_DoubleClick);
        m_TargetCatalog.QueryDrag += new EventHandlerQueryDrag(On_Catalog_QueryDrag);


		// Hooks the form into project session save and restore; both handlers are detached in
		// Dispose.
		SessionManager.Instance.RequestProjectSessionData += new SessionManager.RequestSessionDataEventHandler(RequestProjectSessionData);
		SessionManager.Instance.RestoreProjectSessionData += new SessionManager.RestoreSessionDataEventHandler(RestoreProjectSessionData);


		// All five focusable views share one Enter and one Leave handler.
		m_GridControl_Connections.Enter += new EventHandler(On_Control_Enter);
		m_GridControl_Connections.Leave += new EventHandler(On_Control_Leave);

		m_GridControl_Source.Enter += new EventHandler(On_Control_Enter);
		m_GridControl_Source.Leave += new EventHandler(On_Control_Leave);
		
		m_GridControl_Target.Enter += new EventHandler(On_Control_Enter);
		m_GridControl_Target.Leave += new EventHandler(On_Control_Leave);
		
		m_StationExplorerGrid.Enter += new EventHandler(On_Control_Enter);
		m_StationExplorerGrid.Leave += new EventHandler(On_Control_Leave);

		m_PropertyGrid.Enter += new EventHandler(On_Control_Enter);
		m_PropertyGrid.Leave += new EventHandler(On_Control_Leave);



		// Static event, so the form stays referenced by it until Dispose detaches the handler.
		Siemens.Fenbelia.IEC61850Logic.SyskonObjects.Allocation.AllocationsChanged += new AllocationsChangedHandler(On_AllocationsChanged);


		m_BarItem_Complete.Click += new EventHandler(On_Complete_Click);

		// The catalog toolbar buttons and the Insert menu items call the same publish handlers,
		// and all four start disabled.
		m_barItem_Source_Plazieren.Click += new EventHandler(On_Source_Publish);
		m_barItem_Target_Plazieren.Click += new EventHandler(On_Target_Publish);

		m_barItem_Source_Plazieren.Enabled = false;
		m_barItem_Target_Plazieren.Enabled = false;

		m_BarItem_Insert_Source.Click += new EventHandler(On_Source_Publish);
		m_BarItem_Insert_Target.Click += new EventHandler(On_Target_Publish);

		m_BarItem_Insert_Source.Enabled = false;
		m_BarItem_Insert_Target.Enabled = false;


		// Invalidation and update-state changes of the connection grid are routed to dedicated
		// handlers.
		m_GridControl_Connections.Invalidated += new InvalidateEventHandler(On_ConnectionList_Invalidated);
		m_GridControl_Connections.UpdatingChanged += new EventHandler(On_ConnectionList_UpdatingChanged);

		CommandManager.Instance.RegisterContextProvider(this);

		m_BarItem_Cut.Click += new EventHandler(On_BarItem_Cut_Click);
		m_BarItem_Copy.Click += new EventHandler(On_BarItem_Copy_Click);
		m_BarItem_Paste.Click += new EventHandler(On_BarItem_Paste_Click);


		// The key handler is attached to the form and to each of the five views, so key presses
		// reach it whichever view has focus.
		KeyDown += new KeyEventHandler(On_KeyDown);
		m_GridControl_Connections.KeyDown += new KeyEventHandler(On_KeyDown);
		m_GridControl_Source.KeyDown+= new KeyEventHandler(On_KeyDown);
		m_GridControl_Target.KeyDown+= new KeyEventHandler(On_KeyDown);
		m_StationExplorerGrid.KeyDown+= new KeyEventHandler(On_KeyDown);
		m_PropertyGrid.KeyDown+= new KeyEventHandler(On_KeyDown);

		m_Label_Connections.Click += new EventHandler(On_Label_Connections_Click);
		m_DockingManager.DockControlActivated += new DockActivationChangedEventHandler(On_DockingManager_DockControlActivated);
		this.VisibleChanged += new EventHandler(Rangierung_VisibleChanged);


	}

	/// <summary>
	/// Detaches from the same long-lived publishers the constructor subscribed to; a new delegate
	/// still removes the old subscription because delegates compare equal by target and method.
	/// </summary>
	protected override void Dispose( bool disposing ) {
		if( disposing ) {
			if(components != null) {
				components.Dispose();
			}

			SessionManager.Instance.RequestProjectSessionData -= new SessionManager.RequestSessionDataEventHandler(RequestProjectSessionData);
			SessionManager.Instance.RestoreProjectSessionData -= new SessionManager.RestoreSessionDataEventHandler(RestoreProjectSessionData);

			SclFileManager.Instance.ScdRootChanged -= new EventHandler(On_ScdRootChanged);
			BasicTools.SclChildCountChanged -= new SclChildCountChangedHandler(On_SclChildCountChanged);
			BasicTools.SclItemChanged -= new SclItemChangedHandler(On_SclItemChanged);
			BasicTools.SclItemMoved -= new SclItemMovedHandler(On_SclItemMoved);
			Siemens.Fenbelia.IEC61850Logic.SyskonObjects.Allocation.AllocationsChanged -= new AllocationsChangedHandler(On_AllocationsChanged);
		}
		base.Dispose( disposing );
	}

	/// <summary>
	/// Collects the window's layout into a Hashtable and hands it to SessionManager as a memento
	/// tagged with the Rangierung id.
	/// </summary>
	private void RequestProjectSessionData(object sender, EventArgs e) {
		SessionMemento l_SessionMemento = new SessionMemento();
		l_SessionMemento.Id = SessionMemoryId.Rangierung;

		Hashtable l_CtrlProperties = new Hashtable();

		// These key strings must match the ones RestoreProjectSessionData looks up.
		l_CtrlProperties.Add("StationExplorer", SaveControlProperties(m_StationExplorerGrid));
		l_CtrlProperties.Add("ConnectionsList", SaveControlProperties(m_GridControl_Connections));
		l_CtrlProperties.Add("SourceCatalog", SaveControlProperties(m_GridControl_Source));
		l_CtrlProperties.Add("TargetCatalog", SaveControlProperties(m_GridControl_Target));
		
		// store property grid width in memento
		l_CtrlProperties.Add("PropertyCatalog", SessionMemoryHelper.SavePropertyGridWidth(m_PropertyGrid));

		Hashtable l_TreeState = new Hashtable();
		// SaveTreeState fills the passed table through the ref parameter.
		m_StationExplorer.SaveTreeState(m_StationExplorer.Nodes, ref l_TreeState);
		l_CtrlProperties.Add("StationExplorerTreeState", l_TreeState);

		ArrayList l_Selections=null;
		// Starts as null; SaveSelectionState assigns the list through the ref parameter.
		m_StationExplorer.SaveSelectionState(ref l_Selections);
		l_CtrlProperties.Add("StationExplorerSelection", l_Selections);

        // Stored as a boxed int, which the restore path casts straight back with (int).
        l_CtrlProperties.Add("Filter", m_FilterIndex);

		l_CtrlProperties.Add("ExpertenModus", m_barItem_View_Expertnmodus.Checked);

        // The dock layout is kept as a stream; restore reads it back with an "as Stream" cast.
        l_CtrlProperties.Add("DockState", DockingManagerDec.SaveStateToStream(m_DockingManager));

		l_SessionMemento.SerializableTag = l_CtrlProperties;

		// The memento is queued with SessionManager, not written directly.
		SessionManager.Instance.EnqueueProjectSessionMemento(l_SessionMemento);
	}

	/// <summary>
	/// Returns a table with one "widths" entry listing the widths of columns 1 to ColCount; column
	/// 0 is skipped. With ColCount 3, list positions 0..2 hold columns 1..3. A null grid yields an
	/// empty table.
	/// </summary>
	static private Hashtable SaveControlProperties(GridControl gc) {
		Hashtable l_Properties = new Hashtable();

		if (gc == null)
			return l_Properties;

		ArrayList l_Widths = new ArrayList();
		for (int i=1; i <= gc.ColCount; i++) {
			l_Widths.Add(gc.ColWidths[i]);
		}

		l_Properties.Add("widths", l_Widths);

		return l_Properties;
	}

	/// <summary>
	/// Applies saved width i-1 to column i and stops once the saved list runs out. With 2 saved
	/// widths and 4 columns, columns 1 and 2 change and 3 and 4 keep their widths; surplus saved
	/// widths are ignored. A null grid or a null or empty table does nothing.
	/// </summary>
	static private void LoadControlProperties(GridControl gc, Hashtable properties) {
		if (   (gc == null) 
			|| (properties == null) 
			|| (properties.Count <= 0)
		)
			return;

		if (properties.ContainsKey("widths")) {
			ArrayList l_Widths = properties["widths"] as ArrayList;
			if (l_Widths != null) {
				for (int i=1; i <= gc.ColCount; i++) {
					if (i > l_Widths.Count)
						return;

					// The cast assumes the list holds boxed ints, as SaveControlProperties
					// produces.
					gc.ColWidths[i] = (int) l_Widths[i-1];
				}
			}
		}
	}

	/// <summary>
	/// Ignores mementos for other windows. Keys are applied in a fixed order: expert mode, dock
	/// layout, column widths, tree expansion, property grid width, selection, then filter. Each key
	/// is optional.
	/// </summary>
	private void RestoreProjectSessionData(object sender, RestoreSessionDataEventArgs e) {
		if (e.SessionDataMemento.Id != SessionMemoryId.Rangierung)
			return;

		Hashtable l_CtrlProperties = e.SessionDataMemento.SerializableTag as Hashtable;		
		
		if (l_CtrlProperties == null)
			return;

		if (l_CtrlProperties.ContainsKey("ExpertenModus"))
		{
			// Invariant culture keeps the conversion independent of the user's locale settings.
			m_barItem_View_Expertnmodus.Checked =  Convert.ToBoolean(l_CtrlProperties["ExpertenModus"], CultureInfo.InvariantCulture);

			// The main frame's virtual MAC reassignment menu item and its expert-mode flag both
			// follow the restored check state.
			MainFrame.GetMe(this).StationReassignVirtualMACAddressesMenuItem.Visible = m_barItem_View_Expertnmodus.Checked;
			// Sync set up mode to expert mode
			MainFrame.GetMe(this).IsExpertMode = m_barItem_View_Expertnmodus.Checked;
		}

		if (l_CtrlProperties.ContainsKey("DockState"))
		{
			// A stored value that is not a Stream arrives here as null.
			DockingManagerDec.RestoreStateFromStream(m_DockingManager, l_CtrlProperties["DockState"] as Stream);
		}

		if (l_CtrlProperties.ContainsKey("StationExplorer")) {
			LoadControlProperties(m_StationExplorerGrid, l_CtrlProperties["StationExplorer"] as Hashtable);
		}
		if (l_CtrlProperties.ContainsKey("ConnectionsList")) {
			LoadControlProperties(m_GridControl_Connections, l_CtrlProperties["ConnectionsList"] as Hashtable);
		}
		if (l_CtrlProperties.ContainsKey("SourceCatalog")) {
			LoadControlProperties(m_GridControl_Source, l_CtrlProperties["SourceCatalog"] as Hashtable);
		}
		if (l_CtrlProperties.ContainsKey("TargetCatalog")) {
			LoadControlProperties(m_GridControl_Target, l_CtrlProperties["TargetCatalog"] as Hashtable);
		}


		if (l_CtrlProperties.ContainsKey("StationExplorerTreeState")) {
			Hashtable l_TreeState=l_CtrlProperties["StationExplorerTreeState"] as Hashtable;
			m_StationExplorer.LoadTreeState(m_StationExplorer.Nodes, ref l_TreeState);
		}

		// restore property grid width from memento
		if (l_CtrlProperties.ContainsKey("PropertyCatalog")) {
			// Despite the variable name, this table holds the property grid width saved by
			// SessionMemoryHelper.
			Hashtable l_TreeState = l_CtrlProperties["PropertyCatalog"] as Hashtable;
			SessionMemoryHelper.LoadPropertyGridWidth(l_TreeState, m_PropertyGrid);
		}

		if (l_CtrlProperties.ContainsKey("StationExplorerSelection")) {
			ArrayList l_Selections=l_CtrlProperties["StationExplorerSelection"] as ArrayList;
			m_StationExplorer.LoadSelectionState(ref l_Selections);
		}

		if (l_CtrlProperties.ContainsKey("Filter")) {
			try {
				// A stored value that is not a boxed int throws InvalidCastException, which is
				// caught below and logged, so the current filter stays as it is.
				int l_iFilter = (int) l_CtrlProperties["Filter"];
				// Only indices inside the choice list are applied; with four choices, 0 to 3 are
				// used and 4 is ignored.
				if (l_iFilter >= 0 && l_iFilter < m_ComboBox_ToolBar_Filter.ChoiceList.Count) {
					m_ComboBox_ToolBar_Filter.TextBoxValue = m_ComboBox_ToolBar_Filter.ChoiceList[l_iFilter];
					// Calls the filter handler directly, with the combo box as sender and null
					// arguments, so the restored choice is applied as if the user had picked it.
					On_Filter_Selected(m_ComboBox_ToolBar_Filter, null);
				}
			}
			catch (InvalidCastException) {
				Console.WriteLine("RestoreProjectSessionData Exception... \n");
			}
			catch {
				Console.WriteLine("RestoreProjectSessionData... \n");
			}
		}
	}
}
}
