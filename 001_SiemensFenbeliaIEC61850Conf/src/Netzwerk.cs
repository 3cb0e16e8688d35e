/*
 * Shows the substation's subnetworks and their access points as a tree in a grid, with a property
 * grid beside it, and keeps both in step with events raised by the SCL model. The constructor
 * wires static model events, session-memory events and tree-list callbacks. The selection handler
 * enables bar items and stores the selected nodes in their Tag properties, and the click handlers
 * read those Tags back. Edits run as commands through the command manager, and the model events
 * those commands raise rebuild the affected branch of the tree. Tree branches are filled lazily on
 * expand, and switching away from this view first splits invalid line connections.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Drawing;
using System.Data;
using System.IO;
using System.Windows.Forms;
using System.Diagnostics;
using System.Text;
using Syncfusion.Windows.Forms.Tools.XPMenus;
using Syncfusion.Windows.Forms.Grid;
using Siemens.Siprotec.SclNET;
using Siemens.Fenbelia.IEC61850Msg;
using Siemens.Fenbelia.IEC61850SharedReporterPage;
using Siemens.Fenbelia.IEC61850Conf.SessionMemory;
using MessageBox = Siemens.Fenbelia.IEC61850Msg.MessageBox;
using SclToolkit = Siemens.Fenbelia.IEC61850Logic.SclToolkit;

namespace Siemens.Fenbelia.IEC61850Conf
{
	/// <summary>
	/// Summary description for Netzwerk.
	/// </summary>
	public class Netzwerk : Form, Siemens.PTD.Controls.ISupportTLVContextMenu, IMergeMenu
	{		
		#region Session Memory
		/// <summary>
		/// Session-Memory Keys
		/// </summary>
		private enum   SessionMemoryKeys
{
			/// <summary>
			/// The enum values are used directly as Hashtable keys in the session data, in the same
			/// table as plain string keys such as "TreeState".
			/// </summary>
			DockState,
			MenuState,
			PropertiesVisible
		}
		#endregion

		// traceswitch only valid for this class
		private static readonly Siemens.PTD.TraceSwitch s_traceSwitch = new Siemens.PTD.TraceSwitch("FENBELIA_IEC61850Conf_Netzwerk", "Alle Traceausgaben im Zusammenhang mit der Netzwerk-Ansicht");

		/// <summary>
		/// Hosts the dockable properties panel; its layout is saved to and restored from session
		/// memory as a stream.
		/// </summary>
		private Syncfusion.Windows.Forms.Tools.DockingManager m_dockingManagerNetzwerk;
		private System.Windows.Forms.Panel m_panelEigenschaften;
		private Syncfusion.Windows.Forms.Tools.DockingClientPanel m_dockingClientPanelSubnetze;
		private System.Windows.Forms.Label m_labelSubnetze;
		private Syncfusion.Windows.Forms.Grid.GridControl m_gridControlSubnetze;
		private System.Windows.Forms.PropertyGrid m_propertyGridEigenschaften;
		private Syncfusion.Windows.Forms.Tools.XPMenus.MainFrameBarManager m_FrameManager;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem m_BarItem_View_Eigenschaftenfenster;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem m_BarItem_Automatic_Addressing;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem m_BarItem_Cut;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem m_BarItem_Copy;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem m_BarItem_Delete;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem m_BarItem_Rename;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem m_BarItem_Paste;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Wraps the grid control below and is created in the constructor, not in the designer
		/// code, so it exists only after InitializeComponent has run.
		/// </summary>
		private Siemens.PTD.Controls.TreeListView m_TLV;
		/// <summary>
		/// Both icon lists are taken from the MainFrame during Load and are null until then.
		/// </summary>
		private System.Windows.Forms.ImageList m_SmallIconList;
		private System.Windows.Forms.ImageList m_LargeIconList;
		private System.Windows.Forms.HelpProvider m_HelpProvider;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem m_BarItem_AddSubnet;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem m_BarItem_AddSubnet_C;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem m_BarItem_Automatic_Addressing_C;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem m_barItem_Export_Device;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem m_BarItem_AddSubstSection_C;
		private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem m_BarItem_AddSubstSection;

		/// <summary>
		/// Merkt sich, dass sich Daten geändert haben, während die Ansicht nicht sichtbar war.
		/// </summary>
		private bool m_DataChanged;

		/// <summary>
		/// Holds the common type of the selected nodes, or null when the selection is mixed or has
		/// an untagged node. TLV_ContextMenu writes it and TLV_ContextMenuGroups reads it, so the
		/// groups call relies on the menu call having run first for the same selection.
		/// </summary>
		private System.Type m_SelectedType;
		/// <summary>
		/// Maps a menu category name to an ArrayList of the bar items in that category. The
		/// constructor builds it, Load appends a main-frame item to the "Edit" entry, and GetMenu
		/// reads it.
		/// </summary>
		private Hashtable m_MenuTable = null;

		#region Constructor
		/// <summary>
		/// The designer fields must exist before anything else here touches them, so
		/// InitializeComponent runs first.
		/// </summary>
		public Netzwerk()
			: base()		
		{
			// Required for Windows Form Designer support
			InitializeComponent();

			// Labeltext für Docking-Manager setzen und PropertyGrid verknüpfen
			m_dockingManagerNetzwerk.SetDockLabel(m_panelEigenschaften, MessageTable.GetTitle("Netzwerk.Properties"));
			
			// Hands the property grid to the static helper that later receives SelectedObject,
			// help namespace and expert-mode updates from this form.
			NetzwerkFasPropertyGrid.PropertyGrid		= m_propertyGridEigenschaften;

			// register events of sclObject-changes
			Siemens.Fenbelia.IEC61850Logic.Control.SclFileManager.Instance.ScdRootChanged +=
				new EventHandler(On_ScdRootChanged);
			// These are static or singleton events, so the delegates keep this form reachable
			// until Dispose removes them again.
			SclToolkit.BasicTools.SclChildCountChanged += new Siemens.Fenbelia.IEC61850Logic.SclToolkit.SclChildCountChangedHandler(On_SclChildCountChanged);
			SclToolkit.BasicTools.SclItemChanged +=new Siemens.Fenbelia.IEC61850Logic.SclToolkit.SclItemChangedHandler(On_SclItemChanged);
			SclToolkit.BasicTools.SclItemMoved += new Siemens.Fenbelia.IEC61850Logic.SclToolkit.SclItemMovedHandler(On_SclItemMoved);

			// set up a the TreeListView to work with
			m_TLV = new Siemens.PTD.Controls.TreeListView(m_gridControlSubnetze, this);
			// Every column starts at 180 pixels wide and cannot be dragged narrower than that.
			m_gridControlSubnetze.DefaultColWidth = 180;
			m_gridControlSubnetze.MinResizeColSize = 180;
			// The column keys are passed through On_TLV_CreateColumnHeader, which swaps each key
			// for its localized header text.
			m_TLV.AddColumn( "Name" );
			m_TLV.AddColumn( "FenbeliaName" );
			m_TLV.AddColumn( "IpInfo" );
			// With multi-selection on, every selection, drag and context-menu handler works on
			// arrays of nodes rather than on a single node.
			m_TLV.MultiSelection = true;
			// establish events
			m_TLV.BeforeExpand	+= new Siemens.PTD.Controls.EventHandlerExpandCollapseNode( On_TLV_BeforeExpand );
			m_TLV.CreateVisualizer += new Siemens.PTD.Controls.EventHandlerCreateVisualizer( VisualizerFactory.CreateTLVVisualizer );
			m_TLV.CreateColumnHeader += new Siemens.PTD.Controls.EventHandlerCreateColumnHeader( On_TLV_CreateColumnHeader );
			m_TLV.SelectedNodesEvent += new Siemens.PTD.Controls.EventHandlerSelectedNodes( On_TLV_SelectedNodesEvent );

			// Dragging is limited to access points, and dropping is limited to a different
			// subnetwork, by the three handlers wired here.
			m_TLV.QueryDrag += new Siemens.PTD.Controls.EventHandlerQueryDrag( On_TLV_QueryDrag );
			m_TLV.DragOver  += new Siemens.PTD.Controls.EventHandlerDragOver( On_TLV_DragOver );
			m_TLV.DragDrop  += new Siemens.PTD.Controls.EventHandlerDragDrop( On_TLV_DragDrop );

			// Event der für die Eigenschaften-BarItem ausgelöst wird
			m_BarItem_View_Eigenschaftenfenster.Tag = m_panelEigenschaften;
			m_panelEigenschaften.Tag = m_BarItem_View_Eigenschaftenfenster;

			// Only the image indices are set here. The image lists are attached in Load, once the
			// MainFrame is known.
			m_BarItem_AddSubnet.ImageIndex = (int)MyIconList.SubNetworkNormal;
			m_BarItem_AddSubnet_C.ImageIndex = (int)MyIconList.SubNetworkNormal;
			m_BarItem_Automatic_Addressing.ImageIndex = (int)MyIconList.AutoAddressing;
			m_BarItem_Automatic_Addressing_C.ImageIndex = (int)MyIconList.AutoAddressing;
			m_BarItem_AddSubstSection.ImageIndex = (int)MyIconList.SubstationSectionImport;
			m_BarItem_AddSubstSection_C.ImageIndex = (int)MyIconList.SubstationSectionImport;


			// SessionMemory-Event wird von SessionManager im Projektwechsel ausgelöst
			SessionManager.Instance.RequestProjectSessionData += new SessionManager.RequestSessionDataEventHandler(On_RequestProjectSessionData);
			// RestoreProjectSessionData-Event wird von SessionManager im Projektwechsel ausgelöst
			SessionManager.Instance.RestoreProjectSessionData += new SessionManager.RestoreSessionDataEventHandler(On_RestoreProjectSessionData);

			#region Menü- / Toolbar- Tabelle erstellen
			// Groups the bar items by the name of their category. For example, an item with
			// CategoryIndex 1 is filed under the category name at index 1 of the bar manager.
			m_MenuTable = new Hashtable();
			Hashtable CatArray = new Hashtable();

			int idx;
			// Builds an index-to-name map from the bar manager's category list, so that each
			// item's numeric CategoryIndex can be turned into a name.
			foreach (string Cat in m_FrameManager.Categories)
			{
				idx = m_FrameManager.Categories.IndexOf(Cat);
				if (idx >= 0)
					CatArray.Add( idx, Cat);
			}

			// Items whose CategoryIndex has no matching category are left out of the table.
			foreach (Syncfusion.Windows.Forms.Tools.XPMenus.BarItem bi in m_FrameManager.Items)
			{
				int key = bi.CategoryIndex;
				if (CatArray.ContainsKey(key))
				{
					string menu = CatArray[key] as string;
					if (!m_MenuTable.ContainsKey(menu))
						m_MenuTable.Add(menu, new System.Collections.ArrayList(new object[] { bi } ));
					else
						(m_MenuTable[menu] as System.Collections.ArrayList).Add(bi);
				}
			}
			#endregion

			// Lets the Tab key move focus from the tree grid to the property grid.
			m_gridControlSubnetze.KeyDown += new KeyEventHandler(On_KeyDown);
		}
		#endregion

		#region Destructor
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Managed cleanup and event detaching happen only on an explicit Dispose, not on the
			// finalizer path.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}

				// The popup-item handlers attached in Load are removed here, but only when the
				// form's direct parent is a MainFrame.
				MainFrame mf = Parent as MainFrame;
				if (mf != null)
				{
					// Popup-Menü-Einträge
					m_BarItem_AddSubnet_C.Selected -= new EventHandler(mf.On_BarItem_Selected);
					m_BarItem_AddSubnet_C.Unselected -= new EventHandler(mf.On_BarItem_Unselected);
					m_BarItem_Automatic_Addressing_C.Selected -= new EventHandler(mf.On_BarItem_Selected);
					m_BarItem_Automatic_Addressing_C.Unselected -= new EventHandler(mf.On_BarItem_Unselected);
					m_BarItem_AddSubstSection_C.Selected -= new EventHandler(mf.On_BarItem_Selected);
					m_BarItem_AddSubstSection_C.Unselected -= new EventHandler(mf.On_BarItem_Unselected);
					m_barItem_Export_Device.Selected -= new EventHandler(mf.On_BarItem_Selected);
					m_barItem_Export_Device.Unselected -= new EventHandler(mf.On_BarItem_Unselected);
				}

				// Mirrors the subscriptions made in the constructor. Every handler added there is
				// removed here.
				Siemens.Fenbelia.IEC61850Logic.Control.SclFileManager.Instance.ScdRootChanged -= new EventHandler(On_ScdRootChanged);
				SclToolkit.BasicTools.SclChildCountChanged -= new SclToolkit.SclChildCountChangedHandler(On_SclChildCountChanged);
				SclToolkit.BasicTools.SclItemChanged -= new SclToolkit.SclItemChangedHandler(On_SclItemChanged);
				SclToolkit.BasicTools.SclItemMoved -= new SclToolkit.SclItemMovedHandler(On_SclItemMoved);
				SessionManager.Instance.RequestProjectSessionData -= new SessionManager.RequestSessionDataEventHandler(On_RequestProjectSessionData);
				SessionManager.Instance.RestoreProjectSessionData -= new SessionManager.RestoreSessionDataEventHandler(On_RestoreProjectSessionData);
			}
			// The base form disposes its controls after the event links are gone.
			base.Dispose( disposing );
		}
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Netzwerk));
			Syncfusion.Windows.Forms.Grid.GridStyleInfo gridStyleInfo6 = new Syncfusion.Windows.Forms.Grid.GridStyleInfo();
			this.components = new System.ComponentModel.Container();
			this.m_dockingManagerNetzwerk = new Syncfusion.Windows.Forms.Tools.DockingManager(this.components);
			this.m_panelEigenschaften = new System.Windows.Forms.Panel();
			this.m_propertyGridEigenschaften = new System.Windows.Forms.PropertyGrid();
			this.m_dockingClientPanelSubnetze = new Syncfusion.Windows.Forms.Tools.DockingClientPanel();
			this.m_gridControlSubnetze = new Syncfusion.Windows.Forms.Grid.GridControl();
			this.m_labelSubnetze = new System.Windows.Forms.Label();
			this.m_FrameManager = new Syncfusion.Windows.Forms.Tools.XPMenus.MainFrameBarManager(this.components, this);
			this.m_BarItem_Cut = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.m_BarItem_View_Eigenschaftenfenster = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.m_BarItem_Copy = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.m_BarItem_Paste = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.m_BarItem_Delete = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.m_BarItem_Automatic_Addressing = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.m_BarItem_Rename = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.m_BarItem_AddSubnet = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.m_BarItem_AddSubnet_C = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.m_BarItem_Automatic_Addressing_C = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.m_barItem_Export_Device = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.m_BarItem_AddSubstSection_C = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.m_BarItem_AddSubstSection = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
			this.m_HelpProvider = new System.Windows.Forms.HelpProvider();
			((System.ComponentModel.ISupportInitialize)(this.m_dockingManagerNetzwerk)).BeginInit();
			this.m_panelEigenschaften.SuspendLayout();
			this.m_dockingClientPanelSubnetze.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_gridControlSubnetze)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_FrameManager)).BeginInit();
			this.SuspendLayout();
			// 
			// m_dockingManagerNetzwerk
			// 
			this.m_dockingManagerNetzwerk.CloseEnabled = false;
			this.m_dockingManagerNetzwerk.DisallowFloating = true;
			this.m_dockingManagerNetzwerk.DockLayoutStream = ((System.IO.MemoryStream)(resources.GetObject("m_dockingManagerNetzwerk.DockLayoutStream")));
			this.m_dockingManagerNetzwerk.HostControl = this;
			this.m_dockingManagerNetzwerk.DockStateChanged += new Syncfusion.Windows.Forms.Tools.DockStateChangeEventHandler(this.OnDockingManager_DockStateChanged);
			this.m_dockingManagerNetzwerk.DockAllow += new Syncfusion.Windows.Forms.Tools.DockAllowEventHandler(this.On_dockingManagerNetzwerk_DockAllow);
			this.m_dockingManagerNetzwerk.SetDockLabel(this.m_panelEigenschaften, "Eigenschaften");
			// 
			// m_panelEigenschaften
			// 
			this.m_panelEigenschaften.AccessibleDescription = resources.GetString("m_panelEigenschaften.AccessibleDescription");
			this.m_panelEigenschaften.AccessibleName = resources.GetString("m_panelEigenschaften.AccessibleName");
			this.m_panelEigenschaften.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_panelEigenschaften.Anchor")));
			this.m_panelEigenschaften.AutoScroll = ((bool)(resources.GetObject("m_panelEigenschaften.AutoScroll")));
			this.m_panelEigenschaften.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("m_panelEigenschaften.AutoScrollMargin")));
			this.m_panelEigenschaften.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("m_panelEigenschaften.AutoScrollMinSize")));
			this.m_panelEigenschaften.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_panelEigenschaften.BackgroundImage")));
			this.m_panelEigenschaften.Controls.Add(this.m_propertyGridEigenschaften);
			this.m_panelEigenschaften.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_panelEigenschaften.Dock")));
			this.m_panelEigenschaften.DockPadding.All = 2;
			this.m_panelEigenschaften.Enabled = ((bool)(resources.GetObject("m_panelEigenschaften.Enabled")));
			this.m_dockingManagerNetzwerk.SetEnableDocking(this.m_panelEigenschaften, true);
			this.m_panelEigenschaften.Font = ((System.Drawing.Font)(resources.GetObject("m_panelEigenschaften.Font")));
			this.m_HelpProvider.SetHelpKeyword(this.m_panelEigenschaften, resources.GetString("m_panelEigenschaften.HelpKeyword"));
			this.m_HelpProvider.SetHelpNavigator(this.m_panelEigenschaften, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("m_panelEigenschaften.HelpNavigator"))));
			this.m_HelpProvider.SetHelpString(this.m_panelEigenschaften, resources.GetString("m_panelEigenschaften.HelpString"));
			this.m_panelEigenschaften.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_panelEigenschaften.ImeMode")));
			this.m_panelEigenschaften.Location = ((System.Drawing.Point)(resources.GetObject("m_panelEigenschaften.Location")));
			this.m_panelEigenschaften.Name = "m_panelEigenschaften";
			this.m_panelEigenschaften.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_panelEigenschaften.RightToLeft")));
			this.m_HelpProvider.SetShowHelp(this.m_panelEigenschaften, ((bool)(resources.GetObject("m_panelEigenschaften.ShowHelp"))));
			this.m_panelEigenschaften.Size = ((System.Drawing.Size)(resources.GetObject("m_panelEigenschaften.Size")));
			this.m_panelEigenschaften.TabIndex = ((int)(resources.GetObject("m_panelEigenschaften.TabIndex")));
			this.m_panelEigenschaften.Text = resources.GetString("m_panelEigenschaften.Text");
			this.m_panelEigenschaften.Visible = ((bool)(resources.GetObject("m_panelEigenschaften.Visible")));
			// 
			// m_propertyGridEigenschaften
			// 
			this.m_propertyGridEigenschaften.AccessibleDescription = resources.GetString("m_propertyGridEigenschaften.AccessibleDescription");
			this.m_propertyGridEigenschaften.AccessibleName = resources.GetString("m_propertyGridEigenschaften.AccessibleName");
			this.m_propertyGridEigenschaften.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_propertyGridEigenschaften.Anchor")));
			this.m_propertyGridEigenschaften.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_propertyGridEigenschaften.BackgroundImage")));
			this.m_propertyGridEigenschaften.CommandsVisibleIfAvailable = true;
			this.m_propertyGridEigenschaften.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_propertyGridEigenschaften.Dock")));
			this.m_propertyGridEigenschaften.Enabled = ((bool)(resources.GetObject("m_propertyGridEigenschaften.Enabled")));
			this.m_propertyGridEigenschaften.Font = ((System.Drawing.Font)(resources.GetObject("m_propertyGridEigenschaften.Font")));
			this.m_HelpProvider.SetHelpKeyword(this.m_propertyGridEigenschaften, resources.GetString("m_propertyGridEigenschaften.HelpKeyword"));
			this.m_HelpProvider.SetHelpNavigator(this.m_propertyGridEigenschaften, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("m_propertyGridEigenschaften.HelpNavigator"))));
			this.m_HelpProvider.SetHelpString(this.m_propertyGridEigenschaften, resources.GetString("m_propertyGridEigenschaften.HelpString"));
			this.m_propertyGridEigenschaften.HelpVisible = ((bool)(resources.GetObject("m_propertyGridEigenschaften.HelpVisible")));
			this.m_propertyGridEigenschaften.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_propertyGridEigenschaften.ImeMode")));
			this.m_propertyGridEigenschaften.LargeButtons = false;
			this.m_propertyGridEigenschaften.LineColor = System.Drawing.SystemColors.ScrollBar;
			this.m_propertyGridEigenschaften.Location = ((System.Drawing.Point)(resources.GetObject("m_propertyGridEigenschaften.Location")));
			this.m_propertyGridEigenschaften.Name = "m_propertyGridEigenschaften";
			this.m_propertyGridEigenschaften.PropertySort = System.Windows.Forms.PropertySort.Categorized;
			this.m_propertyGridEigenschaften.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_propertyGridEigenschaften.RightToLeft")));
			this.m_HelpProvider.SetShowHelp(this.m_propertyGridEigenschaften, ((bool)(resources.GetObject("m_propertyGridEigenschaften.ShowHelp"))));
			this.m_propertyGridEigenschaften.Size = ((System.Drawing.Size)(resources.GetObject("m_propertyGridEigenschaften.Size")));
			this.m_propertyGridEigenschaften.TabIndex = ((int)(resources.GetObject("m_propertyGridEigenschaften.TabIndex")));
			this.m_propertyGridEigenschaften.Text = resources.GetString("m_propertyGridEigenschaften.Text");
			this.m_propertyGridEigenschaften.ToolbarVisible = false;
			this.m_propertyGridEigenschaften.ViewBackColor = System.Drawing.SystemColors.Window;
			this.m_propertyGridEigenschaften.ViewForeColor = System.Drawing.SystemColors.WindowText;
			this.m_propertyGridEigenschaften.Visible = ((bool)(resources.GetObject("m_propertyGridEigenschaften.Visible")));
			this.m_propertyGridEigenschaften.Enter += new System.EventHandler(this.On_Enter);
			this.m_propertyGridEigenschaften.Leave += new System.EventHandler(this.On_Leave);
			// 
			// m_dockingClientPanelSubnetze
			// 
			this.m_dockingClientPanelSubnetze.AccessibleDescription = resources.GetString("m_dockingClientPanelSubnetze.AccessibleDescription");
			this.m_dockingClientPanelSubnetze.AccessibleName = resources.GetString("m_dockingClientPanelSubnetze.AccessibleName");
			this.m_dockingClientPanelSubnetze.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_dockingClientPanelSubnetze.Anchor")));
			this.m_dockingClientPanelSubnetze.AutoScroll = ((bool)(resources.GetObject("m_dockingClientPanelSubnetze.AutoScroll")));
			this.m_dockingClientPanelSubnetze.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("m_dockingClientPanelSubnetze.AutoScrollMargin")));
			this.m_dockingClientPanelSubnetze.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("m_dockingClientPanelSubnetze.AutoScrollMinSize")));
			this.m_dockingClientPanelSubnetze.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_dockingClientPanelSubnetze.BackgroundImage")));
			this.m_dockingClientPanelSubnetze.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.m_dockingClientPanelSubnetze.Controls.Add(this.m_gridControlSubnetze);
			this.m_dockingClientPanelSubnetze.Controls.Add(this.m_labelSubnetze);
			this.m_dockingClientPanelSubnetze.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_dockingClientPanelSubnetze.Dock")));
			this.m_dockingClientPanelSubnetze.Enabled = ((bool)(resources.GetObject("m_dockingClientPanelSubnetze.Enabled")));
			this.m_dockingClientPanelSubnetze.Font = ((System.Drawing.Font)(resources.GetObject("m_dockingClientPanelSubnetze.Font")));
			this.m_HelpProvider.SetHelpKeyword(this.m_dockingClientPanelSubnetze, resources.GetString("m_dockingClientPanelSubnetze.HelpKeyword"));
			this.m_HelpProvider.SetHelpNavigator(this.m_dockingClientPanelSubnetze, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("m_dockingClientPanelSubnetze.HelpNavigator"))));
			this.m_HelpProvider.SetHelpString(this.m_dockingClientPanelSubnetze, resources.GetString("m_dockingClientPanelSubnetze.HelpString"));
			this.m_dockingClientPanelSubnetze.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_dockingClientPanelSubnetze.ImeMode")));
			this.m_dockingClientPanelSubnetze.Location = ((System.Drawing.Point)(resources.GetObject("m_dockingClientPanelSubnetze.Location")));
			this.m_dockingClientPanelSubnetze.Name = "m_dockingClientPanelSubnetze";
			this.m_dockingClientPanelSubnetze.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_dockingClientPanelSubnetze.RightToLeft")));
			this.m_HelpProvider.SetShowHelp(this.m_dockingClientPanelSubnetze, ((bool)(resources.GetObject("m_dockingClientPanelSubnetze.ShowHelp"))));
			this.m_dockingClientPanelSubnetze.Size = ((System.Drawing.Size)(resources.GetObject("m_dockingClientPanelSubnetze.Size")));
			this.m_dockingClientPanelSubnetze.SizeToFit = true;
			this.m_dockingClientPanelSubnetze.TabIndex = ((int)(resources.GetObject("m_dockingClientPanelSubnetze.TabIndex")));
			this.m_dockingClientPanelSubnetze.Text = resources.GetString("m_dockingClientPanelSubnetze.Text");
			this.m_dockingClientPanelSubnetze.Visible = ((bool)(resources.GetObject("m_dockingClientPanelSubnetze.Visible")));
			// 
			// m_gridControlSubnetze
			// 
			this.m_gridControlSubnetze.AccessibleDescription = resources.GetString("m_gridControlSubnetze.AccessibleDescription");
			this.m_gridControlSubnetze.AccessibleName = resources.GetString("m_gridControlSubnetze.AccessibleName");
			this.m_gridControlSubnetze.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_gridControlSubnetze.Anchor")));
			this.m_gridControlSubnetze.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_gridControlSubnetze.BackgroundImage")));
			this.m_gridControlSubnetze.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.m_gridControlSubnetze.ColCount = 2;
			this.m_gridControlSubnetze.ControllerOptions = ((Syncfusion.Windows.Forms.Grid.GridControllerOptions)(((Syncfusion.Windows.Forms.Grid.GridControllerOptions.ClickCells | Syncfusion.Windows.Forms.Grid.GridControllerOptions.SelectCells) | Syncfusion.Windows.Forms.Grid.GridControllerOptions.DragColumnHeader)));
			this.m_gridControlSubnetze.Data = ((Syncfusion.Windows.Forms.Grid.GridData)(resources.GetObject("m_gridControlSubnetze.Data")));
			this.m_gridControlSubnetze.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_gridControlSubnetze.Dock")));
			this.m_gridControlSubnetze.DragSelectedCellsMouseButtonsMask = System.Windows.Forms.MouseButtons.None;
			this.m_gridControlSubnetze.Enabled = ((bool)(resources.GetObject("m_gridControlSubnetze.Enabled")));
			this.m_gridControlSubnetze.Font = ((System.Drawing.Font)(resources.GetObject("m_gridControlSubnetze.Font")));
			this.m_HelpProvider.SetHelpKeyword(this.m_gridControlSubnetze, resources.GetString("m_gridControlSubnetze.HelpKeyword"));
			this.m_HelpProvider.SetHelpNavigator(this.m_gridControlSubnetze, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("m_gridControlSubnetze.HelpNavigator"))));
			this.m_HelpProvider.SetHelpString(this.m_gridControlSubnetze, resources.GetString("m_gridControlSubnetze.HelpString"));
			this.m_gridControlSubnetze.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_gridControlSubnetze.ImeMode")));
			this.m_gridControlSubnetze.ListBoxSelectionMode = System.Windows.Forms.SelectionMode.One;
			this.m_gridControlSubnetze.Location = ((System.Drawing.Point)(resources.GetObject("m_gridControlSubnetze.Location")));
			this.m_gridControlSubnetze.Name = "m_gridControlSubnetze";
			this.m_gridControlSubnetze.NumberedColHeaders = false;
			this.m_gridControlSubnetze.NumberedRowHeaders = false;
			this.m_gridControlSubnetze.Properties.DisplayHorzLines = false;
			this.m_gridControlSubnetze.Properties.DisplayVertLines = false;
			this.m_gridControlSubnetze.Properties.MarkColHeader = false;
			this.m_gridControlSubnetze.Properties.MarkRowHeader = false;
			this.m_gridControlSubnetze.Properties.PrintRowHeader = false;
			this.m_gridControlSubnetze.Properties.RowHeaders = false;
			this.m_gridControlSubnetze.RefreshCurrentCellBehavior = Syncfusion.Windows.Forms.Grid.GridRefreshCurrentCellBehavior.RefreshRow;
			this.m_gridControlSubnetze.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_gridControlSubnetze.RightToLeft")));
			this.m_gridControlSubnetze.ShowCurrentCellBorderBehavior = Syncfusion.Windows.Forms.Grid.GridShowCurrentCellBorder.AlwaysVisible;
			this.m_HelpProvider.SetShowHelp(this.m_gridControlSubnetze, ((bool)(resources.GetObject("m_gridControlSubnetze.ShowHelp"))));
			this.m_gridControlSubnetze.Size = new System.Drawing.Size(433, 254);
			this.m_gridControlSubnetze.TabIndex = ((int)(resources.GetObject("m_gridControlSubnetze.TabIndex")));
			gridStyleInfo6.ShowButtons = Syncfusion.Windows.Forms.Grid.GridShowButtons.Hide;
			gridStyleInfo6.VerticalAlignment = Syncfusion.Windows.Forms.Grid.GridVerticalAlignment.Middle;
			gridStyleInfo6.WrapText = false;
			this.m_gridControlSubnetze.TableStyle = gridStyleInfo6;
			this.m_gridControlSubnetze.Text = resources.GetString("m_gridControlSubnetze.Text");
			this.m_gridControlSubnetze.Visible = ((bool)(resources.GetObject("m_gridControlSubnetze.Visible")));
			this.m_gridControlSubnetze.Leave += new System.EventHandler(this.On_Leave);
			this.m_gridControlSubnetze.Enter += new System.EventHandler(this.On_Enter);
			// 
			// m_labelSubnetze
			// 
			this.m_labelSubnetze.AccessibleDescription = resources.GetString("m_labelSubnetze.AccessibleDescription");
			this.m_labelSubnetze.AccessibleName = resources.GetString("m_labelSubnetze.AccessibleName");
			this.m_labelSubnetze.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_labelSubnetze.Anchor")));
			this.m_labelSubnetze.AutoSize = ((bool)(resources.GetObject("m_labelSubnetze.AutoSize")));
			this.m_labelSubnetze.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.m_labelSubnetze.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_labelSubnetze.Dock")));
			this.m_labelSubnetze.Enabled = ((bool)(resources.GetObject("m_labelSubnetze.Enabled")));
			this.m_labelSubnetze.Font = ((System.Drawing.Font)(resources.GetObject("m_labelSubnetze.Font")));
			this.m_HelpProvider.SetHelpKeyword(this.m_labelSubnetze, resources.GetString("m_labelSubnetze.HelpKeyword"));
			this.m_HelpProvider.SetHelpNavigator(this.m_labelSubnetze, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("m_labelSubnetze.HelpNavigator"))));
			this.m_HelpProvider.SetHelpString(this.m_labelSubnetze, resources.GetString("m_labelSubnetze.HelpString"));
			this.m_labelSubnetze.Image = ((System.Drawing.Image)(resources.GetObject("m_labelSubnetze.Image")));
			this.m_labelSubnetze.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_labelSubnetze.ImageAlign")));
			this.m_labelSubnetze.ImageIndex = ((int)(resources.GetObject("m_labelSubnetze.ImageIndex")));
			this.m_labelSubnetze.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_labelSubnetze.ImeMode")));
			this.m_labelSubnetze.Location = ((System.Drawing.Point)(resources.GetObject("m_labelSubnetze.Location")));
			this.m_labelSubnetze.Name = "m_labelSubnetze";
			this.m_labelSubnetze.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_labelSubnetze.RightToLeft")));
			this.m_HelpProvider.SetShowHelp(this.m_labelSubnetze, ((bool)(resources.GetObject("m_labelSubnetze.ShowHelp"))));
			this.m_labelSubnetze.Size = ((System.Drawing.Size)(resources.GetObject("m_labelSubnetze.Size")));
			this.m_labelSubnetze.TabIndex = ((int)(resources.GetObject("m_labelSubnetze.TabIndex")));
			this.m_labelSubnetze.Text = resources.GetString("m_labelSubnetze.Text");
			this.m_labelSubnetze.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_labelSubnetze.TextAlign")));
			this.m_labelSubnetze.Visible = ((bool)(resources.GetObject("m_labelSubnetze.Visible")));
			this.m_labelSubnetze.Enter += new System.EventHandler(this.On_Enter);
			this.m_labelSubnetze.Leave += new System.EventHandler(this.On_Leave);
			// 
			// m_FrameManager
			// 
			this.m_FrameManager.AutoLoadToolBarPositions = false;
			this.m_FrameManager.AutoPersistCustomization = false;
			this.m_FrameManager.BarPositionInfo = ((System.IO.MemoryStream)(resources.GetObject("m_FrameManager.BarPositionInfo")));
			this.m_FrameManager.Categories.Add(resources.GetString("resource"));
			this.m_FrameManager.Categories.Add(resources.GetString("resource1"));
			this.m_FrameManager.Categories.Add(resources.GetString("resource2"));
			this.m_FrameManager.Categories.Add(resources.GetString("resource3"));
			this.m_FrameManager.CurrentBaseFormType = "System.Windows.Forms.Form";
			this.m_FrameManager.EnableCustomizing = ((bool)(resources.GetObject("m_FrameManager.EnableCustomizing")));
			this.m_FrameManager.ExpandPartialMenusAfterDelay = ((bool)(resources.GetObject("m_FrameManager.ExpandPartialMenusAfterDelay")));
			this.m_FrameManager.Form = this;
			this.m_FrameManager.FormName = resources.GetString("m_FrameManager.FormName");
			this.m_FrameManager.ImageList = null;
			this.m_FrameManager.Items.AddRange(new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem[] {
																									   this.m_BarItem_Cut,
																									   this.m_BarItem_View_Eigenschaftenfenster,
																									   this.m_BarItem_Copy,
																									   this.m_BarItem_Paste,
																									   this.m_BarItem_Delete,
																									   this.m_BarItem_Automatic_Addressing,
																									   this.m_BarItem_Rename,
																									   this.m_BarItem_AddSubnet,
																									   this.m_BarItem_AddSubnet_C,
																									   this.m_BarItem_Automatic_Addressing_C,
																									   this.m_barItem_Export_Device,
																									   this.m_BarItem_AddSubstSection_C,
																									   this.m_BarItem_AddSubstSection});
			this.m_FrameManager.LargeIcons = ((bool)(resources.GetObject("m_FrameManager.LargeIcons")));
			this.m_FrameManager.LargeImageList = null;
			this.m_FrameManager.PartialMenusResetDelay = ((int)(resources.GetObject("m_FrameManager.PartialMenusResetDelay")));
			this.m_FrameManager.ResetCustomization = false;
			this.m_FrameManager.ShowItemsInCustomizationDialog = ((bool)(resources.GetObject("m_FrameManager.ShowItemsInCustomizationDialog")));
			this.m_FrameManager.UsePartialMenus = ((bool)(resources.GetObject("m_FrameManager.UsePartialMenus")));
			// 
			// m_BarItem_Cut
			// 
			this.m_BarItem_Cut.CategoryIndex = 1;
			this.m_BarItem_Cut.Enabled = ((bool)(resources.GetObject("m_BarItem_Cut.Enabled")));
			this.m_BarItem_Cut.ID = "MenuBearbeitenAusschneiden";
			this.m_BarItem_Cut.ImageIndex = ((int)(resources.GetObject("m_BarItem_Cut.ImageIndex")));
			this.m_BarItem_Cut.IsRecentlyUsedItem = ((bool)(resources.GetObject("m_BarItem_Cut.IsRecentlyUsedItem")));
			this.m_BarItem_Cut.PaintStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.PaintStyle)(resources.GetObject("m_BarItem_Cut.PaintStyle")));
			this.m_BarItem_Cut.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("m_BarItem_Cut.Shortcut")));
			this.m_BarItem_Cut.ShortcutText = resources.GetString("m_BarItem_Cut.ShortcutText");
			this.m_BarItem_Cut.Text = resources.GetString("m_BarItem_Cut.Text");
			this.m_BarItem_Cut.Tooltip = resources.GetString("m_BarItem_Cut.Tooltip");
			this.m_BarItem_Cut.Visible = ((bool)(resources.GetObject("m_BarItem_Cut.Visible")));
			this.m_BarItem_Cut.Click += new System.EventHandler(this.On_BarItem_Cut_Click);
			// 
			// m_BarItem_View_Eigenschaftenfenster
			// 
			this.m_BarItem_View_Eigenschaftenfenster.CategoryIndex = 0;
			this.m_BarItem_View_Eigenschaftenfenster.Checked = true;
			this.m_BarItem_View_Eigenschaftenfenster.Enabled = ((bool)(resources.GetObject("m_BarItem_View_Eigenschaftenfenster.Enabled")));
			this.m_BarItem_View_Eigenschaftenfenster.ID = "MenuAnsichtEigenschaften";
			this.m_BarItem_View_Eigenschaftenfenster.ImageIndex = ((int)(resources.GetObject("m_BarItem_View_Eigenschaftenfenster.ImageIndex")));
			this.m_BarItem_View_Eigenschaftenfenster.IsRecentlyUsedItem = ((bool)(resources.GetObject("m_BarItem_View_Eigenschaftenfenster.IsRecentlyUsedItem")));
			this.m_BarItem_View_Eigenschaftenfenster.PaintStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.PaintStyle)(resources.GetObject("m_BarItem_View_Eigenschaftenfenster.PaintStyle")));
			this.m_BarItem_View_Eigenschaftenfenster.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("m_BarItem_View_Eigenschaftenfenster.Shortcut")));
			this.m_BarItem_View_Eigenschaftenfenster.ShortcutText = resources.GetString("m_BarItem_View_Eigenschaftenfenster.ShortcutText");
			this.m_BarItem_View_Eigenschaftenfenster.Text = resources.GetString("m_BarItem_View_Eigenschaftenfenster.Text");
			this.m_BarItem_View_Eigenschaftenfenster.Tooltip = resources.GetString("m_BarItem_View_Eigenschaftenfenster.Tooltip");
			this.m_BarItem_View_Eigenschaftenfenster.Visible = ((bool)(resources.GetObject("m_BarItem_View_Eigenschaftenfenster.Visible")));
			this.m_BarItem_View_Eigenschaftenfenster.Click += new System.EventHandler(this.OnViewSideBarHide_Click);
			// 
			// m_BarItem_Copy
			// 
			this.m_BarItem_Copy.CategoryIndex = 1;
			this.m_BarItem_Copy.Enabled = ((bool)(resources.GetObject("m_BarItem_Copy.Enabled")));
			this.m_BarItem_Copy.ID = "MenuBearbeitenKopieren";
			this.m_BarItem_Copy.ImageIndex = ((int)(resources.GetObject("m_BarItem_Copy.ImageIndex")));
			this.m_BarItem_Copy.IsRecentlyUsedItem = ((bool)(resources.GetObject("m_BarItem_Copy.IsRecentlyUsedItem")));
			this.m_BarItem_Copy.PaintStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.PaintStyle)(resources.GetObject("m_BarItem_Copy.PaintStyle")));
			this.m_BarItem_Copy.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("m_BarItem_Copy.Shortcut")));
			this.m_BarItem_Copy.ShortcutText = resources.GetString("m_BarItem_Copy.ShortcutText");
			this.m_BarItem_Copy.Text = resources.GetString("m_BarItem_Copy.Text");
			this.m_BarItem_Copy.Tooltip = resources.GetString("m_BarItem_Copy.Tooltip");
			this.m_BarItem_Copy.Visible = ((bool)(resources.GetObject("m_BarItem_Copy.Visible")));
			// 
			// m_BarItem_Paste
			// 
			this.m_BarItem_Paste.CategoryIndex = 1;
			this.m_BarItem_Paste.Enabled = ((bool)(resources.GetObject("m_BarItem_Paste.Enabled")));
			this.m_BarItem_Paste.ID = "MenuBearbeitenEinfuegen";
			this.m_BarItem_Paste.ImageIndex = ((int)(resources.GetObject("m_BarItem_Paste.ImageIndex")));
			this.m_BarItem_Paste.IsRecentlyUsedItem = ((bool)(resources.GetObject("m_BarItem_Paste.IsRecentlyUsedItem")));
			this.m_BarItem_Paste.PaintStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.PaintStyle)(resources.GetObject("m_BarItem_Paste.PaintStyle")));
			this.m_BarItem_Paste.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("m_BarItem_Paste.Shortcut")));
			this.m_BarItem_Paste.ShortcutText = resources.GetString("m_BarItem_Paste.ShortcutText");
			this.m_BarItem_Paste.Text = resources.GetString("m_BarItem_Paste.Text");
			this.m_BarItem_Paste.Tooltip = resources.GetString("m_BarItem_Paste.Tooltip");
			this.m_BarItem_Paste.Visible = ((bool)(resources.GetObject("m_BarItem_Paste.Visible")));
			this.m_BarItem_Paste.Click += new System.EventHandler(this.On_BarItem_Paste_Click);
			// 
			// m_BarItem_Delete
			// 
			this.m_BarItem_Delete.CategoryIndex = 1;
			this.m_BarItem_Delete.Enabled = ((bool)(resources.GetObject("m_BarItem_Delete.Enabled")));
			this.m_BarItem_Delete.ID = "MenuBearbeitenLoeschen";
			this.m_BarItem_Delete.ImageIndex = ((int)(resources.GetObject("m_BarItem_Delete.ImageIndex")));
			this.m_BarItem_Delete.IsRecentlyUsedItem = ((bool)(resources.GetObject("m_BarItem_Delete.IsRecentlyUsedItem")));
			this.m_BarItem_Delete.PaintStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.PaintStyle)(resources.GetObject("m_BarItem_Delete.PaintStyle")));
			this.m_BarItem_Delete.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("m_BarItem_Delete.Shortcut")));
			this.m_BarItem_Delete.ShortcutText = resources.GetString("m_BarItem_Delete.ShortcutText");
			this.m_BarItem_Delete.Text = resources.GetString("m_BarItem_Delete.Text");
			this.m_BarItem_Delete.Tooltip = resources.GetString("m_BarItem_Delete.Tooltip");
			this.m_BarItem_Delete.Visible = ((bool)(resources.GetObject("m_BarItem_Delete.Visible")));
			// 
			// m_BarItem_Automatic_Addressing
			// 
			this.m_BarItem_Automatic_Addressing.CategoryIndex = 1;
			this.m_BarItem_Automatic_Addressing.Enabled = ((bool)(resources.GetObject("m_BarItem_Automatic_Addressing.Enabled")));
			this.m_BarItem_Automatic_Addressing.ID = "MenuBearbeitenAutomatischAdressieren";
			this.m_BarItem_Automatic_Addressing.ImageIndex = ((int)(resources.GetObject("m_BarItem_Automatic_Addressing.ImageIndex")));
			this.m_BarItem_Automatic_Addressing.IsRecentlyUsedItem = ((bool)(resources.GetObject("m_BarItem_Automatic_Addressing.IsRecentlyUsedItem")));
			this.m_BarItem_Automatic_Addressing.PaintStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.PaintStyle)(resources.GetObject("m_BarItem_Automatic_Addressing.PaintStyle")));
			this.m_BarItem_Automatic_Addressing.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("m_BarItem_Automatic_Addressing.Shortcut")));
			this.m_BarItem_Automatic_Addressing.ShortcutText = resources.GetString("m_BarItem_Automatic_Addressing.ShortcutText");
			this.m_BarItem_Automatic_Addressing.Text = resources.GetString("m_BarItem_Automatic_Addressing.Text");
			this.m_BarItem_Automatic_Addressing.Tooltip = resources.GetString("m_BarItem_Automatic_Addressing.Tooltip");
			this.m_BarItem_Automatic_Addressing.Visible = ((bool)(resources.GetObject("m_BarItem_Automatic_Addressing.Visible")));
			this.m_BarItem_Automatic_Addressing.Click += new System.EventHandler(this.On_BarItem_Automatic_Addressing_Click);
			// 
			// m_BarItem_Rename
			// 
			this.m_BarItem_Rename.CategoryIndex = 1;
			this.m_BarItem_Rename.Enabled = ((bool)(resources.GetObject("m_BarItem_Rename.Enabled")));
			this.m_BarItem_Rename.ID = "MenuBearbeitenUmbenennen";
			this.m_BarItem_Rename.ImageIndex = ((int)(resources.GetObject("m_BarItem_Rename.ImageIndex")));
			this.m_BarItem_Rename.IsRecentlyUsedItem = ((bool)(resources.GetObject("m_BarItem_Rename.IsRecentlyUsedItem")));
			this.m_BarItem_Rename.PaintStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.PaintStyle)(resources.GetObject("m_BarItem_Rename.PaintStyle")));
			this.m_BarItem_Rename.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("m_BarItem_Rename.Shortcut")));
			this.m_BarItem_Rename.ShortcutText = resources.GetString("m_BarItem_Rename.ShortcutText");
			this.m_BarItem_Rename.Text = resources.GetString("m_BarItem_Rename.Text");
			this.m_BarItem_Rename.Tooltip = resources.GetString("m_BarItem_Rename.Tooltip");
			this.m_BarItem_Rename.Visible = ((bool)(resources.GetObject("m_BarItem_Rename.Visible")));
			// 
			// m_BarItem_AddSubnet
			// 
			this.m_BarItem_AddSubnet.CategoryIndex = 2;
			this.m_BarItem_AddSubnet.Enabled = ((bool)(resources.GetObject("m_BarItem_AddSubnet.Enabled")));
			this.m_BarItem_AddSubnet.ID = "MenuEinfuegenSubnetz";
			this.m_BarItem_AddSubnet.ImageIndex = ((int)(resources.GetObject("m_BarItem_AddSubnet.ImageIndex")));
			this.m_BarItem_AddSubnet.IsRecentlyUsedItem = ((bool)(resources.GetObject("m_BarItem_AddSubnet.IsRecentlyUsedItem")));
			this.m_BarItem_AddSubnet.PaintStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.PaintStyle)(resources.GetObject("m_BarItem_AddSubnet.PaintStyle")));
			this.m_BarItem_AddSubnet.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("m_BarItem_AddSubnet.Shortcut")));
			this.m_BarItem_AddSubnet.ShortcutText = resources.GetString("m_BarItem_AddSubnet.ShortcutText");
			this.m_BarItem_AddSubnet.Text = resources.GetString("m_BarItem_AddSubnet.Text");
			this.m_BarItem_AddSubnet.Tooltip = resources.GetString("m_BarItem_AddSubnet.Tooltip");
			this.m_BarItem_AddSubnet.Visible = ((bool)(resources.GetObject("m_BarItem_AddSubnet.Visible")));
			this.m_BarItem_AddSubnet.Click += new System.EventHandler(this.On_BarItem_AddSubnet_Click);
			// 
			// m_BarItem_AddSubnet_C
			// 
			this.m_BarItem_AddSubnet_C.CategoryIndex = 3;
			this.m_BarItem_AddSubnet_C.Enabled = ((bool)(resources.GetObject("m_BarItem_AddSubnet_C.Enabled")));
			this.m_BarItem_AddSubnet_C.ID = "MenuEinfuegenSubnetzC";
			this.m_BarItem_AddSubnet_C.ImageIndex = ((int)(resources.GetObject("m_BarItem_AddSubnet_C.ImageIndex")));
			this.m_BarItem_AddSubnet_C.IsRecentlyUsedItem = ((bool)(resources.GetObject("m_BarItem_AddSubnet_C.IsRecentlyUsedItem")));
			this.m_BarItem_AddSubnet_C.PaintStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.PaintStyle)(resources.GetObject("m_BarItem_AddSubnet_C.PaintStyle")));
			this.m_BarItem_AddSubnet_C.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("m_BarItem_AddSubnet_C.Shortcut")));
			this.m_BarItem_AddSubnet_C.ShortcutText = resources.GetString("m_BarItem_AddSubnet_C.ShortcutText");
			this.m_BarItem_AddSubnet_C.Text = resources.GetString("m_BarItem_AddSubnet_C.Text");
			this.m_BarItem_AddSubnet_C.Tooltip = resources.GetString("m_BarItem_AddSubnet_C.Tooltip");
			this.m_BarItem_AddSubnet_C.Visible = ((bool)(resources.GetObject("m_BarItem_AddSubnet_C.Visible")));
			this.m_BarItem_AddSubnet_C.Click += new System.EventHandler(this.On_BarItem_AddSubnet_Click);
			// 
			// m_BarItem_Automatic_Addressing_C
			// 
			this.m_BarItem_Automatic_Addressing_C.CategoryIndex = 3;
			this.m_BarItem_Automatic_Addressing_C.Enabled = ((bool)(resources.GetObject("m_BarItem_Automatic_Addressing_C.Enabled")));
			this.m_BarItem_Automatic_Addressing_C.ID = "MenuBearbeitenAutomatischAdressierenC";
			this.m_BarItem_Automatic_Addressing_C.ImageIndex = ((int)(resources.GetObject("m_BarItem_Automatic_Addressing_C.ImageIndex")));
			this.m_BarItem_Automatic_Addressing_C.IsRecentlyUsedItem = ((bool)(resources.GetObject("m_BarItem_Automatic_Addressing_C.IsRecentlyUsedItem")));
			this.m_BarItem_Automatic_Addressing_C.PaintStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.PaintStyle)(resources.GetObject("m_BarItem_Automatic_Addressing_C.PaintStyle")));
			this.m_BarItem_Automatic_Addressing_C.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("m_BarItem_Automatic_Addressing_C.Shortcut")));
			this.m_BarItem_Automatic_Addressing_C.ShortcutText = resources.GetString("m_BarItem_Automatic_Addressing_C.ShortcutText");
			this.m_BarItem_Automatic_Addressing_C.Text = resources.GetString("m_BarItem_Automatic_Addressing_C.Text");
			this.m_BarItem_Automatic_Addressing_C.Tooltip = resources.GetString("m_BarItem_Automatic_Addressing_C.Tooltip");
			this.m_BarItem_Automatic_Addressing_C.Visible = ((bool)(resources.GetObject("m_BarItem_Automatic_Addressing_C.Visible")));
			this.m_BarItem_Automatic_Addressing_C.Click += new System.EventHandler(this.On_BarItem_Automatic_Addressing_Click);
			// 
			// m_barItem_Export_Device
			// 
			this.m_barItem_Export_Device.CategoryIndex = 3;
			this.m_barItem_Export_Device.Enabled = ((bool)(resources.GetObject("m_barItem_Export_Device.Enabled")));
			this.m_barItem_Export_Device.ID = "MenuStationExportDeviceC";
			this.m_barItem_Export_Device.ImageIndex = ((int)(resources.GetObject("m_barItem_Export_Device.ImageIndex")));
			this.m_barItem_Export_Device.IsRecentlyUsedItem = ((bool)(resources.GetObject("m_barItem_Export_Device.IsRecentlyUsedItem")));
			this.m_barItem_Export_Device.PaintStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.PaintStyle)(resources.GetObject("m_barItem_Export_Device.PaintStyle")));
			this.m_barItem_Export_Device.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("m_barItem_Export_Device.Shortcut")));
			this.m_barItem_Export_Device.ShortcutText = resources.GetString("m_barItem_Export_Device.ShortcutText");
			this.m_barItem_Export_Device.Text = resources.GetString("m_barItem_Export_Device.Text");
			this.m_barItem_Export_Device.Tooltip = resources.GetString("m_barItem_Export_Device.Tooltip");
			this.m_barItem_Export_Device.Visible = ((bool)(resources.GetObject("m_barItem_Export_Device.Visible")));
			// 
			// m_BarItem_AddSubstSection_C
			// 
			this.m_BarItem_AddSubstSection_C.CategoryIndex = 3;
			this.m_BarItem_AddSubstSection_C.Enabled = ((bool)(resources.GetObject("m_BarItem_AddSubstSection_C.Enabled")));
			this.m_BarItem_AddSubstSection_C.ID = "MenuEinfuegenSubstSectionC";
			this.m_BarItem_AddSubstSection_C.ImageIndex = ((int)(resources.GetObject("m_BarItem_AddSubstSection_C.ImageIndex")));
			this.m_BarItem_AddSubstSection_C.IsRecentlyUsedItem = ((bool)(resources.GetObject("m_BarItem_AddSubstSection_C.IsRecentlyUsedItem")));
			this.m_BarItem_AddSubstSection_C.PaintStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.PaintStyle)(resources.GetObject("m_BarItem_AddSubstSection_C.PaintStyle")));
			this.m_BarItem_AddSubstSection_C.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("m_BarItem_AddSubstSection_C.Shortcut")));
			this.m_BarItem_AddSubstSection_C.ShortcutText = resources.GetString("m_BarItem_AddSubstSection_C.ShortcutText");
			this.m_BarItem_AddSubstSection_C.Text = resources.GetString("m_BarItem_AddSubstSection_C.Text");
			this.m_BarItem_AddSubstSection_C.Tooltip = resources.GetString("m_BarItem_AddSubstSection_C.Tooltip");
			this.m_BarItem_AddSubstSection_C.Visible = ((bool)(resources.GetObject("m_BarItem_AddSubstSection_C.Visible")));
			this.m_BarItem_AddSubstSection_C.Click += new System.EventHandler(this.On_BarItem_AddSubstStation_Click);
			// 
			// m_BarItem_AddSubstSection
			// 
			this.m_BarItem_AddSubstSection.CategoryIndex = 2;
			this.m_BarItem_AddSubstSection.Enabled = ((bool)(resources.GetObject("m_BarItem_AddSubstSection.Enabled")));
			this.m_BarItem_AddSubstSection.ID = "MenuEinfuegenSubstSection";
			this.m_BarItem_AddSubstSection.ImageIndex = ((int)(resources.GetObject("m_BarItem_AddSubstSection.ImageIndex")));
			this.m_BarItem_AddSubstSection.IsRecentlyUsedItem = ((bool)(resources.GetObject("m_BarItem_AddSubstSection.IsRecentlyUsedItem")));
			this.m_BarItem_AddSubstSection.PaintStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.PaintStyle)(resources.GetObject("m_BarItem_AddSubstSection.PaintStyle")));
			this.m_BarItem_AddSubstSection.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("m_BarItem_AddSubstSection.Shortcut")));
			this.m_BarItem_AddSubstSection.ShortcutText = resources.GetString("m_BarItem_AddSubstSection.ShortcutText");
			this.m_BarItem_AddSubstSection.Text = resources.GetString("m_BarItem_AddSubstSection.Text");
			this.m_BarItem_AddSubstSection.Tooltip = resources.GetString("m_BarItem_AddSubstSection.Tooltip");
			this.m_BarItem_AddSubstSection.Visible = ((bool)(resources.GetObject("m_BarItem_AddSubstSection.Visible")));
			this.m_BarItem_AddSubstSection.Click += new System.EventHandler(this.On_BarItem_AddSubstStation_Click);
			// 
			// m_HelpProvider
			// 
			this.m_HelpProvider.HelpNamespace = resources.GetString("m_HelpProvider.HelpNamespace");
			// 
			// Netzwerk
			// 
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
			this.ControlBox = false;
			this.Controls.Add(this.m_dockingClientPanelSubnetze);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.m_HelpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
			this.m_HelpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
			this.m_HelpProvider.SetHelpString(this, resources.GetString("$this.HelpString"));
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.MaximizeBox = false;
			this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
			this.MinimizeBox = false;
			this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
			this.Name = "Netzwerk";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.m_HelpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
			this.ShowInTaskbar = false;
			this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
			this.Text = resources.GetString("$this.Text");
			this.EnabledChanged += new System.EventHandler(this.Netzwerk_EnabledChanged);
			this.Load += new System.EventHandler(this.Netzwerk_Load);
			this.VisibleChanged += new System.EventHandler(this.Netzwerk_VisibleChanged);
			((System.ComponentModel.ISupportInitialize)(this.m_dockingManagerNetzwerk)).EndInit();
			this.m_panelEigenschaften.ResumeLayout(false);
			this.m_dockingClientPanelSubnetze.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.m_gridControlSubnetze)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_FrameManager)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		#region  Session Memory
		/// <summary>
		/// Runs when the session manager asks for project session data. It packs the tree expansion
		/// and selection, the column widths, the property-grid width, the menu state and the dock
		/// state into one Hashtable inside a memento with the Netzwerk id.
		/// </summary>
		private void On_RequestProjectSessionData(object sender, System.EventArgs e)
		{
			SessionMemory.SessionMemento nm = new SessionMemory.SessionMemento();
			nm.Id = SessionMemory.SessionMemoryId.Netzwerk;

			Hashtable data = new Hashtable();

			// Treeview
			Hashtable treestate = new Hashtable();
			// Fills the table with the expansion state of every node. The selection is saved
			// separately, and its list starts as null for the callee to create.
			m_TLV.SaveTreeState(m_TLV.Nodes, ref treestate);
			ArrayList selectednodes = null;
			m_TLV.SaveSelectionState(ref selectednodes);
			data.Add("TreeState", treestate);
			data.Add("TreeSelections", selectednodes);

			// GridControl (NetworkExplorer)
			data.Add("NetworkExplorer", SaveControlProperties(m_gridControlSubnetze));

			// PropertyGrid (PropertyCatalog)
			data.Add("PropertyCatalog", SessionMemoryHelper.SavePropertyGridWidth(m_propertyGridEigenschaften));

			// Menustate
			MainFrameBarManagerDec mf = new MainFrameBarManagerDec(m_FrameManager as MainFrameBarManager);
			// The menu state and the dock state are kept as streams; the restore handler reads
			// them back with an as-Stream cast.
			Stream m = mf.SaveToMemoryStream();
			data.Add(SessionMemoryKeys.MenuState, m);

			// Docking-State
			data.Add(SessionMemoryKeys.DockState, DockingManagerDec.SaveStateToStream(m_dockingManagerNetzwerk));

			nm.SerializableTag = data;

			// The memento is handed back to the session manager's queue rather than returned to
			// the caller.
			SessionManager.Instance.EnqueueProjectSessionMemento(nm);
		}

		/// <summary>
		/// Records the width of each data column from 1 up to ColCount into an ArrayList under the
		/// key "widths". With ColCount 2, the list holds the widths of columns 1 and 2. A null grid
		/// yields an empty table.
		/// </summary>
		private static Hashtable SaveControlProperties(GridControl gc)
		{
			Hashtable returnValue = new Hashtable();
			if (gc == null)
				return returnValue;

			ArrayList colwidths = new ArrayList();
			// Column 0 is skipped because it is the row-header column, which the designer hides.
			for (int i=1; i<=gc.ColCount; i++)
				colwidths.Add(gc.ColWidths[i]);
			
			returnValue.Add("widths", colwidths);
			return returnValue;
		}

		/// <summary>
		/// Restores column widths saved by SaveControlProperties, where list entry i-1 belongs to
		/// column i. A null or empty table, or a missing "widths" key, leaves the grid unchanged.
		/// </summary>
		private static void LoadControlProperties(GridControl gc,Hashtable properties)
		{
			if (gc == null || properties == null || properties.Count <= 0)
				return;

			if (properties.ContainsKey("widths"))
			{
				ArrayList widths = properties["widths"] as ArrayList;
				if (widths != null)
				{
					for (int i=1; i<=gc.ColCount; i++)
					{
						// Stops at the end of a shorter saved list. For example, with 2 saved
						// widths and ColCount 3, columns 1 and 2 are set, and at column 3 the
						// method returns.
						if (i>widths.Count)
							return;
						// The entries must be boxed ints, because the cast unboxes them.
						gc.ColWidths[i] = (int) widths[i-1];
					}
				}
			}
		}

		/// <summary>
		/// Applies only the memento whose id is Netzwerk and ignores mementos meant for other
		/// views. Each part is restored only if its key is present and has the expected type.
		/// </summary>
		private void On_RestoreProjectSessionData(object sender, SessionMemory.RestoreSessionDataEventArgs e)
		{
			if (e.SessionDataMemento.Id == SessionMemory.SessionMemoryId.Netzwerk)
			{
				Hashtable data = e.SessionDataMemento.SerializableTag as Hashtable;

				if (data != null)
				{
					// Docking-State
					if (data.ContainsKey(SessionMemoryKeys.DockState))
					{
						// The dock layout is restored before the menu state and the tree, so the
						// panels are in place when the tree is redrawn.
						Stream ds = data[SessionMemoryKeys.DockState] as Stream;
						if (ds != null)
							DockingManagerDec.RestoreStateFromStream(m_dockingManagerNetzwerk, ds);
					}

					// Menustate
					if (data.ContainsKey(SessionMemoryKeys.MenuState))
					{
						Stream menustate = data[SessionMemoryKeys.MenuState] as Stream;
						if (menustate != null)
						{
							MainFrameBarManagerDec mf = new MainFrameBarManagerDec(m_FrameManager as MainFrameBarManager);
							mf.RestoreFromMemoryStream(menustate);
						}
					}

					// Treeview
					if (data.ContainsKey("TreeState") && data["TreeState"] is Hashtable)
					{
						Hashtable treestate = data["TreeState"] as Hashtable;
						// Suspends redrawing while many nodes expand, so the grid repaints once at
						// EndUpdate.
						m_TLV.BeginUpdate();
						m_TLV.LoadTreeState(m_TLV.Nodes, ref treestate);
						m_TLV.EndUpdate();
						// The saved selection is applied only after the expansion state, so that
						// selected nodes inside restored branches already exist.
						if (data.ContainsKey("TreeSelections") && data["TreeSelections"] is ArrayList)
						{
							ArrayList selectednodes = data["TreeSelections"] as ArrayList;
							m_TLV.LoadSelectionState(ref selectednodes);
						}
					}

					// GridControl (NetworkExplorer)
					if (data.ContainsKey("NetworkExplorer"))
						LoadControlProperties(m_gridControlSubnetze, (data["NetworkExplorer"] as Hashtable));
				}

				// PropertyGrid (PropertyCatalog)
				if (data.ContainsKey("PropertyCatalog"))
					SessionMemoryHelper.LoadPropertyGridWidth(data["PropertyCatalog"] as Hashtable,m_propertyGridEigenschaften);
			}
		}
		#endregion

		#region private methoden
		/// <summary>
		/// Returns the first direct child in the collection whose Tag is the very same object,
		/// compared by reference. It does not search deeper, and it returns null for a null or
		/// empty collection or a null object.
		/// </summary>
		private static Siemens.PTD.Controls.TreeListViewNode SearchNode(Siemens.PTD.Controls.TreeListViewNodeCollection nodes, object obj)
		{
			Siemens.PTD.Controls.TreeListViewNode returnValue = null;

			if (nodes == null || nodes.Count <= 0 || obj == null)
				return returnValue;

			foreach(Siemens.PTD.Controls.TreeListViewNode node in nodes)
			{
				if (node != null && node.Tag == obj)
				{
					returnValue = node;
					break;
				}
			}

			return returnValue;
		}

		/// <summary>
		/// Prüfung der im CID/SCD-File enthaltenen IP-Adressen der Zugangspunkte<br/>
		/// auf Korrektheit bzw. Eindeutigkeit.<br/>
		/// Ist alles Ok, oder hat der Anwender nach einem Konflikt (IP-Adressen uneindeutig/fehlend)
		/// das Weitermachen bestätigt, wird 'true' zurück gegeben.<br/>
		/// Bei einem Fehler der Prüfung oder wenn der Anwender abbricht, wird 'false' zurück gegeben.
		/// </summary>
		/// <returns>'true', wenn kein Problem; 'false', wenn Konflikt</returns>
		private static bool CheckIPAddr()
		{
			// Filled by the helper with the address strings that occur more than once.
			ArrayList ambiguousList = null;
			bool bAnyAddressIsZero = false;

			// A false result from the helper means the check itself could not run. No dialog is
			// shown in that case, and the caller gets false.
			if (false == Siemens.Fenbelia.IEC61850Logic.SclToolkit.SubnetworkTools.FindAmbiguousAndEmptyIPAddresses(out ambiguousList, out bAnyAddressIsZero))
			{
				PTD.Trace.WriteLineIf
					(s_traceSwitch.TraceVerbose, "IPAddressValidator.ValidateIPAddresses lieferte 'false' zurück!", "Netzwerk.CheckIPAddr()");

				// kein Handlungsbedarf für den Anwender, Problem liegt in der effektiven Prüfung (kann also vom Anwender
				// nicht behoben werden (File!))
				return false;
			}
			// The warning text is built from an empty-address part and a duplicate-address part,
			// and either part may be missing. Each duplicate address goes on its own line,
			// indented by four spaces.
			StringBuilder sb = new StringBuilder();
			if (bAnyAddressIsZero)
				sb.Append(MessageTable.GetText("Network.IPAddressEmpty"));
			if (null != ambiguousList && ambiguousList.Count > 0)
			{
				sb.Append(MessageTable.GetText("Network.IPAddressMulti"));
				foreach (string addrString in ambiguousList)
				{
					sb.Append("    " + addrString + "\r\n");
				}
			}

			// The user is asked only when a problem was found. No is the default button, and
			// choosing it returns false.
			if (sb.Length > 0)
			{
				if (DialogResult.No == MessageBox.Show
					("Network.IPAddressFault", MessageBoxButtons.YesNo, MessageBoxIcon.Warning, DefaultButton.Button2, sb.ToString()))
					return false; // kein Weitermachen
			}

			// überall gewesen, nirgendwo Probleme erwartet... => 'true'
			return true;
		}

		/// <summary>
		/// Runs when the user leaves this view. It collects the invalid line connections, lists the
		/// allocations that will be rebuilt on the reporter page, asks the user to confirm, and
		/// then executes the split command. A true result lets the view change go ahead.
		/// </summary>
		private static bool SplitLConnections()
		{
			Cursor oldCursor = System.Windows.Forms.Cursor.Current;
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

			// Pauses for two seconds under the wait cursor before the command is built.
			System.Threading.Thread.Sleep (2000);
			bool bSuccess = false;
			Siemens.Fenbelia.IEC61850Logic.Commands.SplitInvalidLConnections cmd = new Siemens.Fenbelia.IEC61850Logic.Commands.SplitInvalidLConnections();
			bSuccess = cmd.Initialize ();
			// When the command cannot be initialized, the cursor is restored and true is returned,
			// so the view change is not blocked.
			if( !bSuccess )
			{
				System.Windows.Forms.Cursor.Current = oldCursor;
				return true;
			}
			ArrayList invalidLConnections = cmd.GetInvalidLConnections();
			if( null == invalidLConnections )
			{
				System.Windows.Forms.Cursor.Current = oldCursor;
				return false;
			}
			// The allocation list is rebuilt from the invalid connections with false as the second
			// argument. A null result blocks the view change.
			ArrayList allocationList = Siemens.Fenbelia.IEC61850Logic.SyskonObjects.AllocTools.RebuildAllocationsByLConnections (invalidLConnections, false);
			if (null == allocationList)
			{
				System.Windows.Forms.Cursor.Current = oldCursor;
				return false;
			}

			//ReporterPage
			SharedReporterPage.BeginSection(MessageTable.GetTitle("NetworkUpdater.ReporterHeader"));
			// The reporter section gets a header line at level 0 and then one "source ->
			// destination" line per allocation at level 1.
			SharedReporterPage.AddMessage(MessageTable.GetText("NetworkUpdater.ReporterHeader"),0,FenbeliaMessageType.Normal);
			foreach( Siemens.Fenbelia.IEC61850Logic.SyskonObjects.Allocation al in allocationList )
				SharedReporterPage.AddMessage(al.SourceName + " -> " + al.DestinationName,1,FenbeliaMessageType.Info);
		
			// The default button is No, and declining closes the reporter section with the cancel
			// text and blocks the view change.
			if (DialogResult.No ==
				MessageBox.Show ("NetworkUpdater.Warnung",
				MessageBoxButtons.YesNo,
				System.Windows.Forms.MessageBoxIcon.Warning,
				DefaultButton.Button2))
			{
				SharedReporterPage.EndSection(MessageTable.GetText("NetworkUpdater.DeleteUserCancel"),FenbeliaMessageType.Normal);
				System.Windows.Forms.Cursor.Current = oldCursor;
				return false;
			}

		

			bSuccess = Siemens.PTD.CommandHandling.CommandManager.Instance.Execute( cmd );
			// Compares how many connections the command split with how many were found. For
			// example, 3 found and 3 split ends the section with the OK text, while 3 found and 2
			// split ends it with the error text. Either way the return value depends only on the
			// Execute result.
			if( invalidLConnections.Count == cmd.GetSplittedLConnCounter() )
			
			{
				string sOkMessage=MessageTable.GetText("NetworkUpdater.DeleteOKMsg");
				SharedReporterPage.EndSection(sOkMessage,FenbeliaMessageType.Normal);
			}
			else
			{
				string sNotOK = MessageTable.GetText("NetworkUpdater.DeleteNotOKMsg");
				SharedReporterPage.EndSection(sNotOK,FenbeliaMessageType.Error);
			}
			
			if (!bSuccess)
			{
				Siemens.PTD.Trace.WriteLineIf(s_traceSwitch.TraceVerbose, "Fehler in DeleteInvalidLConnections.Execute()!", "Netzwerk.RemoveInvalidLConnections()");
				
				return false;
			}

			System.Windows.Forms.Cursor.Current = oldCursor;
			return true;
		}

		#endregion

		#region BarItem Command Eventhandling
		/// <summary>
		/// The Tag is the CutCopyElements set by the selection handler for access-point selections.
		/// NewNodes holds the current selection and OldNodes holds the nodes of the previous cut.
		/// </summary>
		private void On_BarItem_Cut_Click(object sender, EventArgs e)
		{
			Syncfusion.Windows.Forms.Tools.XPMenus.BarItem barItem = sender as Syncfusion.Windows.Forms.Tools.XPMenus.BarItem;
			if (barItem == null || barItem.Tag == null)
				return;

			CutCopyElements boat = barItem.Tag as CutCopyElements;
			if (boat == null)
			{
				// A Tag of the wrong type is cleared, so the next click returns at once.
				barItem.Tag = null;
				return;
			}
			// NewNodes is null after a cut has been taken, so a second click without a new
			// selection does nothing.
			if (boat.NewNodes == null)
				return;

			// Emphasis wegnehmen
			if (boat.OldNodes != null && boat.OldNodes.Length > 0)
				foreach(Siemens.PTD.Controls.TreeListViewNode nodeItem in boat.OldNodes)
					nodeItem.Effect = Siemens.PTD.Controls.TreeListViewNodeEffects.None;

			// Emphasis setzen und in den Paste-Button schreiben
			Siemens.PTD.Controls.TreeListViewNode[] nodes = boat.NewNodes;
			// Marks the cut nodes with the Selected effect and stores them in the paste item's
			// Tag, where paste and the paste-enable check in the selection handler find them.
			if (nodes != null && nodes.Length > 0)
			{
				m_BarItem_Paste.Tag = nodes;
				foreach(Siemens.PTD.Controls.TreeListViewNode nodeItem in nodes)
					nodeItem.Effect = Siemens.PTD.Controls.TreeListViewNodeEffects.Selected;

				// Flag für neue Knoten rüberschieben
				boat.OldNodes = boat.NewNodes;
				// Moving the nodes to OldNodes lets the next cut remove this cut's highlight.
				boat.NewNodes = null;
			}
			else
				m_BarItem_Paste.Tag = null;
		}

		/// <summary>
		/// This handler is attached only while the grid has focus, through On_Enter and On_Leave.
		/// Its Tag is the array of subnetwork nodes set by the selection handler.
		/// </summary>
		private void On_BarItem_Delete_Click(object sender, System.EventArgs e)
		{
			Syncfusion.Windows.Forms.Tools.XPMenus.BarItem barItem = sender as Syncfusion.Windows.Forms.Tools.XPMenus.BarItem;
			if (barItem == null || barItem.Tag == null)
				return;

			// The item is disabled and its Tag cleared before any check, so a stale selection
			// cannot be deleted twice.
			barItem.Enabled = false;

			// Obacht: Das komplette Löschen der Knoten geschieht im Aufruf
			// "On_SclChildCountChanged" !

			Siemens.PTD.Controls.TreeListViewNode[] nodes = barItem.Tag as Siemens.PTD.Controls.TreeListViewNode[];
			barItem.Tag = null;
			if (nodes == null || nodes.Length <= 0)
				return;

			// Check: Ist eine Mischung enthalten?
			Type type = null;
			// Finds the common Tag type of the nodes. A mixed selection sets the type to null, and
			// only a pure subnetwork selection goes on to the delete.
			foreach(Siemens.PTD.Controls.TreeListViewNode nodeItem in nodes)
			{
				if (nodeItem.Tag == null)
				{
					// An untagged node stops the scan but keeps the type found so far.
					break;
				}
				if (type == null)
					type = nodeItem.Tag.GetType();
				else if (type != nodeItem.Tag.GetType())
				{
					type = null;
					break;
				}
			}
			if (type == null || type != typeof(SclSubNetwork))
				return;

			// event-handling: removing event-handler
			SclToolkit.BasicTools.SclItemMoved -= new SclToolkit.SclItemMovedHandler(On_SclItemMoved);

			SclSubNetwork ntwk;
			ArrayList items2delete = new ArrayList();
			foreach(Siemens.PTD.Controls.TreeListViewNode nt in nodes)
			{
				if (nt != null && nt.Tag != null)
				{
					ntwk = nt.Tag as SclSubNetwork;
					// A subnetwork that still has connected access points is kept, and an error
					// box is shown for each such subnetwork.
					if (ntwk == null || ntwk.ConnectedAPCount > 0)
						MessageBox.Show("Network.DelSubnetMessage", MessageBoxButtons.OK, MessageBoxIcon.Error);
					else
						items2delete.Add(ntwk);
				}
			}

			// The remaining subnetworks are deleted by a single command. A failure in either
			// Initialize or Execute gives one error box.
			Siemens.Fenbelia.IEC61850Logic.Commands.DeleteSubnets cmd = new Siemens.Fenbelia.IEC61850Logic.Commands.DeleteSubnets();
			if (!cmd.Initialize((SclSubNetwork[])items2delete.ToArray(typeof(SclSubNetwork))) ||
				!Siemens.PTD.CommandHandling.CommandManager.Instance.Execute(cmd))
				MessageBox.Show("Network.DelSubnetErr", MessageBoxButtons.OK, MessageBoxIcon.Error);

			// event-handling: adding event-handler
			Siemens.Fenbelia.IEC61850Logic.SclToolkit.BasicTools.SclItemMoved += new Siemens.Fenbelia.IEC61850Logic.SclToolkit.SclItemMovedHandler(On_SclItemMoved);
		}

		/// <summary>
		/// The Tag is the single station node stored by the selection handler. The station only
		/// gates the command, because AddSubNetwork is initialized without arguments, and the new
		/// subnetwork reaches the tree through On_SclChildCountChanged.
		/// </summary>
		private void On_BarItem_AddSubnet_Click(object sender, System.EventArgs e)
		{
			Syncfusion.Windows.Forms.Tools.XPMenus.BarItem barItem = sender as Syncfusion.Windows.Forms.Tools.XPMenus.BarItem;
			if (barItem == null || barItem.Tag == null)
				return;

			Siemens.PTD.Controls.TreeListViewNode nodex = barItem.Tag as Siemens.PTD.Controls.TreeListViewNode;
			if (nodex == null || nodex.Tag == null)
				return;

			SclSubstation psGenSub = nodex.Tag as SclSubstation;
			if (psGenSub == null)
				return;

			Siemens.Fenbelia.IEC61850Logic.Commands.AddSubNetwork cmd = new Siemens.Fenbelia.IEC61850Logic.Commands.AddSubNetwork();
			if (cmd.Initialize ())
				Siemens.PTD.CommandHandling.CommandManager.Instance.Execute (cmd);
		}

		/// <summary>
		/// Moves the nodes stored by the last cut into the one selected subnetwork. The item is
		/// disabled first, and its Tag is cleared once a single node is selected, so that cut can
		/// be pasted only once.
		/// </summary>
		private void On_BarItem_Paste_Click(object sender, System.EventArgs e)
		{
			Syncfusion.Windows.Forms.Tools.XPMenus.BarItem barItem = sender as Syncfusion.Windows.Forms.Tools.XPMenus.BarItem;
			if (barItem == null || barItem.Tag == null)
				return;

			barItem.Enabled = false;

			// Exactly one selected node is required, and it must be tagged with a subnetwork.
			if (m_TLV.SelectedNodes == null || m_TLV.SelectedNodes.Length != 1)
				return;

			Siemens.PTD.Controls.TreeListViewNode[] aaps = barItem.Tag as Siemens.PTD.Controls.TreeListViewNode[];
			barItem.Tag = null;
			if (aaps == null || aaps.Length <= 0)
				return;

			Siemens.PTD.Controls.TreeListViewNode nodex = m_TLV.SelectedNodes[0];
			if (nodex == null || nodex.Tag == null)
				return;

			SclSubNetwork psGenDev = nodex.Tag as SclSubNetwork;
			if (psGenDev == null)
				return;


			// Check: Ist ein Zugangspunkt enthalten?
			Siemens.PTD.Controls.TreeListViewNode nodey = aaps[0];
			// Only the first cut node is checked here. MoveAccessPoints checks that every node has
			// the same access-point type.
			if (nodey == null || nodey.Tag == null)
				return;

			// alle Zugangspunkte verschieben
			MoveAccessPoints(ref psGenDev, aaps);
		}

		/// <summary>
		/// The Tag is the array of selected nodes. It must hold only subnetworks, or only connected
		/// access points under one subnetwork. A mixed or untagged selection returns without
		/// changes.
		/// </summary>
		private void On_BarItem_Automatic_Addressing_Click(object sender, EventArgs e)
		{
			Syncfusion.Windows.Forms.Tools.XPMenus.BarItem barItem = sender as Syncfusion.Windows.Forms.Tools.XPMenus.BarItem;
			if (barItem == null || barItem.Tag == null)
				return;

			// Check: Ist eine Mischung enthalten?
			object type = null;
			Siemens.PTD.Controls.TreeListViewNode[] nodes = barItem.Tag as Siemens.PTD.Controls.TreeListViewNode[];
			if (nodes == null)
				return;

			foreach(Siemens.PTD.Controls.TreeListViewNode nodeItem in nodes)
			{
				// Any null or untagged node makes the common type null, which ends the handler
				// before any addressing.
				if (nodeItem == null || nodeItem.Tag == null)
				{
					type = null;
					break;
				}
				if (type == null)
					type = nodeItem.Tag;
				else if (type.GetType() != nodeItem.Tag.GetType())
				{
					type = null;
					break;
				}
			}

			SclContainer[] cnts2set = null;
			{
				// Maps each subnetwork's name to an ArrayList of its child tree nodes, which are
				// the access points to address.
				Hashtable parentObjects = new Hashtable();

				if (type == null)
					return;
				// erst die  subnetze auslesen
				if (type is SclConnectedAP && nodes[0].Parent != null && nodes[0].Parent.Tag is SclSubNetwork)
				{
					cnts2set = new SclSubNetwork[] { nodes[0].Parent.Tag as SclSubNetwork };
					parentObjects.Add((nodes[0].Parent.Tag as SclSubNetwork).name, new ArrayList(nodes[0].Parent.Nodes.ToArray()));
				}
				else if (type is SclSubNetwork) 
				{
					// When subnetworks are selected, each one is addressed with all of its child
					// nodes.
					ArrayList nets = new ArrayList();
					foreach(Siemens.PTD.Controls.TreeListViewNode nd in nodes)
					{
						nets.Add(nd.Tag);
						parentObjects.Add((nd.Tag as SclSubNetwork).name, new ArrayList(nd.Nodes.ToArray()));
					}
					if (nets.Count <= 0)
						return;
					cnts2set = nets.ToArray(typeof(SclSubNetwork)) as SclSubNetwork[];
				}

				// einmalige Entscheidung über das Überschreiben gilt für alle Subnetze
				bool bReadyDoAsk = false;
				bool reassign = false;
					
				// cursor anpassen
				Cursor oldcur = System.Windows.Forms.Cursor.Current;
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
				
				foreach(SclSubNetwork s in cnts2set)	// ein subnetz zur zeit
				{
					// A subnetwork without connected access points is skipped without a command.
					if (s.ConnectedAPCount > 0)
					{
						bool bUnbekannt = false;
						NameValueCollection zws = new NameValueCollection();
						if (parentObjects.ContainsKey(s.name))	// zugangspunkte in ein zws speichern und an den adresser weiterleiten
						{
							ArrayList conAPs = parentObjects[s.name] as ArrayList;
							if (conAPs != null && conAPs.Count > 0)
							{
								// Collects the non-empty current addresses of every access point
								// under the same subnetwork node.
								StringCollection sc = new StringCollection();
								Siemens.PTD.Controls.TreeListViewNode node =  (conAPs[0] as Siemens.PTD.Controls.TreeListViewNode).Parent;
								if (node != null && node.Nodes.Count > 0)
								{
									foreach(Siemens.PTD.Controls.TreeListViewNode nd in node.Nodes)
									{
										SclConnectedAP subnetap = nd.Tag as SclConnectedAP;
										string cur_iptxt = Siemens.Fenbelia.IEC61850Logic.SclToolkit.AccessPointTools.GetIPAddress(subnetap);
										
										if (cur_iptxt != null && cur_iptxt.Length > 0)
											sc.Add(cur_iptxt);
									}
								}
								foreach(Siemens.PTD.Controls.TreeListViewNode nd in conAPs) 
								{
									SclConnectedAP cap = nd.Tag as SclConnectedAP;
									// An access point whose referenced access point is not under
									// an IED stops collecting entries for this subnetwork, but the
									// command below still runs with the entries gathered so far.
									if (!(cap.RefAccessPoint != null && cap.RefAccessPoint.Parent is SclIED))	// komische objekte
									{
										bUnbekannt = true;
										break;
									}

									// The question comes up the first time an access point already
									// has an address. Cancel ends the whole run after the normal
									// cursor has been restored.
									if (false == bReadyDoAsk && 
										Siemens.Fenbelia.IEC61850Logic.SclToolkit.AccessPointTools.GetIPAddress(cap).Length > 0)
									{
										// vorher einmalig entscheiden, ob überschreiben oder nicht...
										Cursor.Current = oldcur;
										DialogResult dr = MessageBox.Show
											("Netzwerk.AutoAddressingOverwrite"
											, MessageBoxButtons.YesNoCancel
											, MessageBoxIcon.Information);
										if (dr == DialogResult.Cancel)
											return;

										// Yes means every entry gets an empty address, so the
										// addresser assigns a new one. No keeps each access
										// point's current address.
										reassign = (dr == DialogResult.Yes);
										bReadyDoAsk = true;
										Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
									}

									if (!bUnbekannt)
									{
										// reassign-Flag beachten
										if (reassign && sc.Contains(Siemens.Fenbelia.IEC61850Logic.SclToolkit.AccessPointTools.GetIPAddress(cap)))
										{
											// When reassigning, the access point's own address is
											// removed from the collected set.
											sc.Remove(Siemens.Fenbelia.IEC61850Logic.SclToolkit.AccessPointTools.GetIPAddress(cap));
										}
									
										// The key is "IED/accesspoint". For IED E1 and access
										// point S1 the entry is "E1/S1", with an empty value when
										// reassigning and the current address otherwise.
										SclIED parent = cap.RefAccessPoint.Parent as SclIED;
										// ohne dialog: adresser-dialog... kunden-wunsch #2890
										zws.Add(parent.name + "/" + cap.RefAccessPoint.name, 
											reassign ? string.Empty : Siemens.Fenbelia.IEC61850Logic.SclToolkit.AccessPointTools.GetIPAddress(cap));
									}
								}
								// die zugangspunkte haben ein subnetterl in den ref-attributen zurückbehalten
								// welches lt icd files nicht gelöscht aber neu bestimmt wird. Dies passiert
								// durch den AutoAddresser zur zeit...
								Siemens.Fenbelia.IEC61850Logic.Commands.DoAutoAddress cmd = new Siemens.Fenbelia.IEC61850Logic.Commands.DoAutoAddress();
								// foreach subnet, one command, multiselection behaves strange with sendmessages on updates..
								if (!cmd.Initialize(s, zws) || !Siemens.PTD.CommandHandling.CommandManager.Instance.Execute(cmd))
								{
									// The error text and code come from the command, and the
									// subnetwork name is filled in, or "?" when it is null.
									MessageBox.Show(cmd.ErrorMessage
										, MessageBoxButtons.OK
										, cmd.ErrorCode
										, (s != null ? s.name : "?"));
								}
							}
						}
					}
				}

				// Restores the cursor that was active before the addressing started.
				Cursor.Current = oldcur;
				
			}
		}

		/// <summary>
		/// Lets the user pick an .scd file, loads it, and replaces the project's substation section
		/// with the substations from that file. Any failure along the way shows one warning after
		/// the dialog.
		/// </summary>
		private void On_BarItem_AddSubstStation_Click(object sender, EventArgs e)
		{
			// scd-file auswählen
			OpenFileDialog ofd = new OpenFileDialog();
			if (ofd == null)
			{
				PTD.Trace.WriteLineIf(
					s_traceSwitch.TraceError,
					"On_BarItem_AddSubstStation_Click OpenFileDialog ist null!");
				MessageBox.Show(
					"Network.AddSubstationSectionErr",
					MessageBoxButtons.OK,
					MessageBoxIcon.Warning);

				return;
			}
			// The dialog starts in the root of drive C, lists only *.scd files, and restores the
			// working directory after it closes.
			ofd.InitialDirectory = "c:\\" ;
			ofd.Filter = "scd files (*.scd)|*.scd" ;
			ofd.RestoreDirectory = true ;

			bool bSuccess = false;
			if (ofd.ShowDialog() == DialogResult.OK)
			{
				SclFile importRoot = Siemens.Fenbelia.IEC61850Logic.Control.SclFileManager.Instance.LoadScl(ofd.FileName, true, true);

				if (importRoot != null)
				{
					// Takes the first SCL root element of the loaded file as the source of the
					// substations.
					SclSCL sclRoot = (SclSCL) importRoot.get_ChildByInstanceIndex (SclClassIdNet.SclRoot, 0);
					// extrahier die station-nodes aus dem scd-file --> händisch beim ersetzen
					if (SaveSubstationSectionInFile(sclRoot))
					{
						bSuccess = true;
						MessageBox.Show(
							"Network.AddSubstationSection",
							MessageBoxButtons.OK);
					}
					// The loaded file object is disposed whether or not the replacement succeeded.
					importRoot.Dispose();
				}
			}
			
			if (!bSuccess)
			{
				MessageBox.Show(
					"Network.AddSubstationSectionErr",
					MessageBoxButtons.OK,
					MessageBoxIcon.Warning);
			}				
		}

		/// <summary>
		/// Runs a ReplaceSubstation command with the substations of the given root, then validates
		/// the result. When CheckSubstationSection returns true, the result becomes whether the
		/// section is non-empty. When it returns false, the command's success stands.
		/// </summary>
		private static bool SaveSubstationSectionInFile(SclSCL scdSubstRoot)
		{
			if (scdSubstRoot == null)
			{
				PTD.Trace.WriteLineIf(
					s_traceSwitch.TraceError,
					"SaveSubstationSectionInFile -  Übergabeparams sind ungültig...");
				return false;
			}
			bool bSuccess = false;

			// implizites kopieren durch den command !!
			Siemens.Fenbelia.IEC61850Logic.Commands.ReplaceSubstation cmd = new Siemens.Fenbelia.IEC61850Logic.Commands.ReplaceSubstation();
			if (cmd != null && cmd.Initialize(scdSubstRoot.Substations))
			{
				// On success the command manager owns the change, so it goes through the normal
				// command handling.
				bSuccess = Siemens.PTD.CommandHandling.CommandManager.Instance.Execute(cmd);
			}
			if (bSuccess && Siemens.Fenbelia.IEC61850Logic.SclToolkit.SubstationSectionImportTools.CheckSubstationSection())
				bSuccess = Siemens.Fenbelia.IEC61850Logic.SclToolkit.SubstationSectionImportTools.IsSubstationSectionNotEmptyAfterCheck;
			return bSuccess;
		}
		#endregion

		#region private eventhandler
		private void On_dockingManagerNetzwerk_DockAllow(object sender, Syncfusion.Windows.Forms.Tools.DockAllowEventArgs arg)
		{
		}

		/// <summary>
		/// Colors the caption label like an active window title while the grid has focus.
		/// </summary>
		private void On_gridControlSubnetze_Enter(object sender, System.EventArgs e)
		{
			m_labelSubnetze.BackColor = SystemColors.ActiveCaption;
			m_labelSubnetze.ForeColor = SystemColors.ActiveCaptionText;
		}

		/// <summary>
		/// Restores the inactive caption colors.
		/// </summary>
		private void On_gridControlSubnetze_Leave(object sender, System.EventArgs e)
		{
			m_labelSubnetze.BackColor = SystemColors.Control;
			m_labelSubnetze.ForeColor = SystemColors.ControlText;
		}

		/// <summary>
		/// Connects the form to its host when it sits in a Panel inside a MainFrame. It subscribes
		/// to view changes, shares the main frame's icon lists, forwards popup-item selection and
		/// the export click to the main frame, and adds the main frame's MAC-reassignment item to
		/// the "Edit" menu list.
		/// </summary>
		private void Netzwerk_Load(object sender, System.EventArgs e)
		{
			Panel p = Parent as Panel;
			if (p != null && p.Parent is MainFrame)
			{
				MainFrame mf = p.Parent as MainFrame;
				if (mf != null)
				{
					mf.ChangeView += new EventHandlerChangeView(On_ChangeView);

					m_SmallIconList = mf.SmallIconList;
					m_LargeIconList = mf.LargeIconList;

					// Each bar item gets both icon lists, so the image indices set in the
					// constructor now resolve.
					foreach (Syncfusion.Windows.Forms.Tools.XPMenus.BarItem item in m_FrameManager.Items)
					{
						item.ImageList = m_SmallIconList;
						item.LargeImageList = m_LargeIconList;
					}
					
					// Popup-Menü-Einträge
					m_BarItem_AddSubnet_C.Selected += new EventHandler(mf.On_BarItem_Selected);
					m_BarItem_AddSubnet_C.Unselected += new EventHandler(mf.On_BarItem_Unselected);
					m_BarItem_Automatic_Addressing_C.Selected += new EventHandler(mf.On_BarItem_Selected);
					m_BarItem_Automatic_Addressing_C.Unselected += new EventHandler(mf.On_BarItem_Unselected);
					m_BarItem_AddSubstSection_C.Selected += new EventHandler(mf.On_BarItem_Selected);
					m_BarItem_AddSubstSection_C.Unselected += new EventHandler(mf.On_BarItem_Unselected);

					m_barItem_Export_Device.Selected += new EventHandler(mf.On_BarItem_Selected);
					m_barItem_Export_Device.Unselected += new EventHandler(mf.On_BarItem_Unselected);

					m_barItem_Export_Device.Click += new EventHandler(mf.On_barItem_Station_Export_IEC61850Device_Click);

					// DockingManager-Image-Liste ist nicht wie sonst üblich an einer High-Level-Componente angeschlossen
					// Da der Docking-Manager aber einen Iconsatz anzeigen muss, wird die kleine Icon-Liste verwendet.
					m_dockingManagerNetzwerk.ImageList = m_SmallIconList;

					// die Property-Panel hat ein Icon bekommen.
					m_dockingManagerNetzwerk.SetDockIcon(m_panelEigenschaften, (int) MyIconList.Properties);

					// Insert Reassign-Virt.-MAC-Addr.-Command Menu-Item
					ArrayList editArray = (ArrayList) m_MenuTable["Edit"];
					// The "Edit" list is changed in place, so every later GetMenu("Edit") call
					// includes the main-frame item. This relies on one bar-manager category being
					// named "Edit".
					editArray.Add(mf.StationReassignVirtualMACAddressesMenuItem);
				}
			}

			// Subseription für ExpertModeChangeed-Event.
			// Zeigt Mode an, in dem die Anwendung gerade ist.
			// Bei Änderung werden in bestimmten Statusmeldungen spezielle Informationen ein- oder ausgeblendet.
			MainFrame.GetMe(this).ExpertModeChanged += new EventHandler(On_MF_ExpertModeChanged);
		}
		#endregion

		/// <summary>
		/// Toggles auto-hide for the panel stored in the bar item's Tag. The check mark then shows
		/// whether the panel is pinned, with checked meaning not auto-hidden.
		/// </summary>
		private void OnViewSideBarHide_Click(object sender, System.EventArgs e)
		{
			Syncfusion.Windows.Forms.Tools.XPMenus.BarItem barItem = sender as Syncfusion.Windows.Forms.Tools.XPMenus.BarItem;
			Panel dashPanel = barItem.Tag as Panel;
			m_dockingManagerNetzwerk.SetAutoHideMode(dashPanel, !m_dockingManagerNetzwerk.GetAutoHideMode(dashPanel));

			barItem.Checked = !m_dockingManagerNetzwerk.GetAutoHideMode(dashPanel);
		}

		/// <summary>
		/// Keeps the menu check mark in step when the user pins or unpins the panel directly. Only
		/// changes that affect a single control are handled.
		/// </summary>
		private void OnDockingManager_DockStateChanged(object sender, Syncfusion.Windows.Forms.Tools.DockStateChangeEventArgs arg)
		{
			Syncfusion.Windows.Forms.Tools.DockingManager dm = sender as Syncfusion.Windows.Forms.Tools.DockingManager;

			if (arg != null && arg.Controls != null && arg.Controls.Length == 1)
			{
				Panel dashPanel = arg.Controls[0] as Panel;
				
				if (dashPanel.Tag == null)
					return;

				Syncfusion.Windows.Forms.Tools.XPMenus.BarItem barItem = dashPanel.Tag as Syncfusion.Windows.Forms.Tools.XPMenus.BarItem;
				barItem.Checked = !dm.GetAutoHideMode(dashPanel);
			}
		}

		/// <summary>
		/// The bool result tells the main frame whether the view change may go ahead. Nothing
		/// happens without an open SCD file or when the form argument is not a Netzwerk. Otherwise
		/// the result is that of SplitLConnections, which is false on failure or when the user
		/// cancels.
		/// </summary>
		private bool On_ChangeView(Form form)
		{
			// beim wechsel des containers die lineconnections rekonstruieren !
			if (Siemens.Fenbelia.IEC61850Logic.Control.SclFileManager.Instance.ScdRoot == null)
				return true;	// nur wenn ein scd-file geöffnet ist

			// kein refresh beim öffnen, nur das Verlassen der Ansicht
			if (!(form is Netzwerk))
				return true;

			bool bSuccess = SplitLConnections();

			if (!bSuccess)
				return false;

			return true;
		}

		/// <summary>
		/// The properties menu item follows the form's enabled state. The caption label is reset to
		/// inactive colors, and when the form is enabled, focus goes to the grid.
		/// </summary>
		private void Netzwerk_EnabledChanged(object sender, System.EventArgs e)
		{
			Netzwerk dialog = sender as Netzwerk;
			if (dialog == null)
				return;

			m_BarItem_View_Eigenschaftenfenster.Enabled = dialog.Enabled;
			
			m_labelSubnetze.BackColor = SystemColors.Control;
			m_labelSubnetze.ForeColor = SystemColors.ControlText;

			if (dialog.Enabled)
			{
				m_gridControlSubnetze.Focus();
				this.ActiveControl = m_gridControlSubnetze;
			}
		}

		/// <summary>
		/// When the form becomes visible, the two main-frame station items are enabled only if the
		/// current selection contains a node tagged with a substation. Otherwise both stay
		/// disabled.
		/// </summary>
		private void Netzwerk_VisibleChanged(object sender, System.EventArgs e)
		{
			MainFrame mf = MainFrame.GetMe(this);
			if (mf == null)
				return;

			if (this.Visible)
			{
				if (m_TLV != null && m_TLV.SelectedNodes != null)
				{
					mf.StationImportSubstationSectionContextMenuItem.Enabled = false;
					mf.StationReassignVirtualMACAddressesMenuItem.Enabled = false;

					foreach(Siemens.PTD.Controls.TreeListViewNode node in m_TLV.SelectedNodes)
					{
						if (node.Tag != null && node.Tag.GetType() == typeof(SclSubstation))
						{
							mf.StationImportSubstationSectionContextMenuItem.Enabled = true;
							mf.StationReassignVirtualMACAddressesMenuItem.Enabled = true;
							break;
						}
					}
				}
			}
		}

		#region Sclevents
		/// <summary>
		/// After a new SCD root is loaded, rebuilds the tree and selects its first top-level node.
		/// Changes from other senders, or a null root, are ignored.
		/// </summary>
		private void On_ScdRootChanged(object sender, EventArgs e)
		{
			Siemens.Fenbelia.IEC61850Logic.Control.SclFileManager fm = sender as Siemens.Fenbelia.IEC61850Logic.Control.SclFileManager;
			if (fm != null
				&& Siemens.Fenbelia.IEC61850Logic.Control.SclFileManager.Instance.ScdRoot != null)
			{
				// neu laden...
				Reload();

				if (Siemens.Fenbelia.IEC61850Logic.Control.SclFileManager.Instance.ScdRoot.Substations != null
					&& m_TLV != null && m_TLV.Nodes != null)
				{
					m_TLV.BeginUpdate();
					m_TLV.SelectedNodes = new Siemens.PTD.Controls.TreeListViewNode[] { m_TLV.Nodes[0] };
					m_TLV.EndUpdate();
				}
			}
		}

		/// <summary>
		/// Lädt den Baum der Netzwerk-Ansicht neu.
		/// </summary>
		private void Reload()
		{
			// Reset drops all nodes, and the root is rebuilt from the current substation.
			m_TLV.BeginUpdate();

			m_TLV.Reset();

			SclSubstation root = Siemens.Fenbelia.IEC61850Logic.SclToolkit.SclObjectFinder.GetSubstation();
			if (root != null)
			{
				Siemens.PTD.Controls.TreeListViewNode nodeRoot = new Siemens.PTD.Controls.TreeListViewNode( root );
				m_TLV.Nodes.Add( nodeRoot );

				// The station is only marked as expandable. Its children are built by FillStation
				// on first expand, and only when the SCD has at least one IED.
				nodeRoot.Nodes.HasUnloadedChilds =
					(Siemens.Fenbelia.IEC61850Logic.SclToolkit.SclObjectFinder.ScdScl != null
					&& Siemens.Fenbelia.IEC61850Logic.SclToolkit.SclObjectFinder.ScdScl.IEDCount > 0);
			}

			m_TLV.EndUpdate();
		}

		/// <summary>
		/// Updates the tree after a subnetwork or a connected access point was added or removed,
		/// saving and restoring the expansion state around the rebuild. Other child types are
		/// ignored.
		/// </summary>
		private void On_SclChildCountChanged(Siemens.Fenbelia.IEC61850Logic.SclToolkit.ChildCountChangedEventArgs eargs)
		{

			if (eargs == null)
				return;

			// Änderung der Anzahl untergeordneter Objekte
			Hashtable treestate = new Hashtable();
			Siemens.PTD.Controls.TreeListViewNode newItem = null,
				addedItem, station, node;
			Siemens.Siprotec.SclNET.SclSubNetwork  network;
			switch (eargs.ChildType)
			{
				// Subnetwork changes either append a single node or rebuild the station's
				// children.
				case SclToolkit.ChildCountChangedEventType.SclSubNetwork:
					m_TLV.BeginUpdate();	// refresh safe

					// Baum sichern... nice 2 have:
					m_TLV.SaveTreeState(m_TLV.Nodes, ref treestate);

					// besondere behandlung für das DefaultSubnetwork Folder in der Treeview
					if (!eargs.WasDeleted && eargs.SclChild != null && TreeHasDiscAPFolder())
					{
						addedItem = new Siemens.PTD.Controls.TreeListViewNode(eargs.SclChild);
						station = (m_TLV.Nodes.Count > 0 ? m_TLV.Nodes[0] : null);
						network = eargs.SclChild as Siemens.Siprotec.SclNET.SclSubNetwork;
						if (network != null)
							addedItem.Nodes.HasUnloadedChilds = network.ConnectedAPCount > 0;

						if (station != null)
						{
							station.Nodes.Add(addedItem);
							newItem = addedItem;
						}
					}
					else
					{
						// den ganzen baum entfernen und neu laden...
						if (m_TLV.Nodes.Count > 0)
						{
							// Otherwise the station's children are rebuilt from the model, which
							// covers deletions too.
							FillStation(m_TLV.Nodes[0]);
							newItem = m_TLV.Nodes[0];
						}
					}

					// wieder auferstanden...
					m_TLV.LoadTreeState(m_TLV.Nodes, ref treestate);
					// A new subnetwork is expanded after the state restore, but a deletion leaves
					// the restored state as it is.
					if (newItem !=null && !newItem.IsExpanded && !eargs.WasDeleted)
						newItem.Expand();

					m_TLV.EndUpdate();	// refresh safe

					// neue item wieder selektieren
					m_TLV.SelectedNodes = new Siemens.PTD.Controls.TreeListViewNode[] { newItem };

					break;
				// An access-point change refills the parent subnetwork's node and the folder of
				// unconnected access points, because an access point moves between the two.
				case SclToolkit.ChildCountChangedEventType.SclConnectedAP:
					if (m_TLV.Nodes.Count <= 0)
						return;
					station = m_TLV.Nodes[0];
					node = SearchNode(station.Nodes, eargs.Parent);
					if (null == node)
						return;

					m_TLV.BeginUpdate();
					m_TLV.SaveTreeState(m_TLV.Nodes, ref treestate);
					FillSclSubnetwork(node);

					// defaultsubnetwork eventuell in den treeview-knoten legen !!
					FillDefaultSubnetwork(m_TLV.Nodes[0].Nodes[0]);

					m_TLV.LoadTreeState(m_TLV.Nodes, ref treestate);

					node.Expand();

					m_TLV.EndUpdate();

					// Selects the changed access point, or its subnetwork when the access point is
					// no longer there, for example after a removal.
					newItem = SearchNode(node.Nodes, eargs.SclChild);
					if (null == newItem)
						newItem = node;

					// neu selektion
					m_TLV.SelectedNodes = new Siemens.PTD.Controls.TreeListViewNode[] { newItem };
					break;
			}
		}

		/// <summary>
		/// Checks only the top-level nodes, not the station's children, for a node tagged with the
		/// disconnected-access-point folder object.
		/// </summary>
		private bool TreeHasDiscAPFolder()
		{
			foreach(Siemens.PTD.Controls.TreeListViewNode node in m_TLV.Nodes)
			{
				if (node.Tag != null && node.Tag is Siemens.Fenbelia.IEC61850Logic.SyskonObjects.DisconnectedAccessPoints)
					return true;
			}
			return false;
		}

		/// <summary>
		/// Handles access points moving between subnetworks by refilling both subnetwork nodes.
		/// Both objects must be subnetworks and both must be found among the station's children.
		/// </summary>
		private void On_SclItemMoved(Siemens.Siprotec.SclNET.SclContainer oldobj, Siemens.Siprotec.SclNET.SclContainer newobj)
		{
			if (oldobj == null || newobj == null 
				|| newobj.GetType().Name != "SclSubNetwork"
				|| oldobj.GetType().Name != newobj.GetType().Name
				|| m_TLV.Nodes.Count <= 0)
				return;

			m_TLV.BeginUpdate();

			// Each early return after BeginUpdate calls EndUpdate, so the update count stays
			// balanced.
			Siemens.PTD.Controls.TreeListViewNode oldItem = SearchNode(m_TLV.Nodes[0].Nodes, oldobj);
			if (oldItem == null)
			{
				m_TLV.EndUpdate();
				return;
			}

			Siemens.PTD.Controls.TreeListViewNode newPlace = SearchNode(m_TLV.Nodes[0].Nodes, newobj);
			if (newPlace == null)
			{
				m_TLV.EndUpdate();
				return;
			}

			FillSclSubnetwork(oldItem);
			FillSclSubnetwork(newPlace);
			oldItem.Expand();
			newPlace.Expand();

			m_TLV.EndUpdate();
			// neue item wieder selektieren
			m_TLV.SelectedNodes = new Siemens.PTD.Controls.TreeListViewNode[] { newPlace };
			return;
		}

		/// <summary>
		/// The changed item is not looked up. Both views simply repaint from the model.
		/// </summary>
		private void On_SclItemChanged(Siemens.Siprotec.SclNET.SclContainer changedItem)
		{
			m_propertyGridEigenschaften.Refresh();
			m_TLV.Refresh();
		}

		/// <summary>
		/// Latches m_DataChanged to true the first time a non-null change arrives while the form is
		/// hidden. Once set, the flag is not reset here.
		/// </summary>
		private void On_SclChildCountChanged_Inactive (Siemens.Siprotec.SclNET.SclContainer changeditem)
		{
			if (m_DataChanged)
				return;

			if (changeditem == null)
				return;

			if ( ! this.Visible )
			{
				m_DataChanged = true;
			}	
		}
		#endregion

		#region TreeLoading
		/// <summary>
		/// Replaces the folder node's children with one node per SclAccessPoint in the folder
		/// object's list, then expands it. The children are cleared before the type check, so a
		/// node with a different Tag ends up empty.
		/// </summary>
		private static void FillDefaultSubnetwork(Siemens.PTD.Controls.TreeListViewNode root)
		{
			if (root == null || root.Tag == null)
				return;

			root.Nodes.Clear();
			Siemens.Fenbelia.IEC61850Logic.SyskonObjects.DisconnectedAccessPoints dap = root.Tag as Siemens.Fenbelia.IEC61850Logic.SyskonObjects.DisconnectedAccessPoints;
			if (dap == null)
				return;

			ArrayList children = dap.AccessPointList;
			if (children == null || children.Count <= 0)
				return;

			foreach(Siemens.Siprotec.SclNET.SclAccessPoint scap in children)
			{
				root.Nodes.Add(new Siemens.PTD.Controls.TreeListViewNode(scap));
			}

			root.Expand();
		}

		/// <summary>
		/// Replaces a subnetwork node's children with one node per connected access point. These
		/// child nodes are not marked as having unloaded children, so they are leaves.
		/// </summary>
		private static void FillSclSubnetwork(Siemens.PTD.Controls.TreeListViewNode root)
		{
			if (root == null || root.Tag == null)
				return;

			root.Nodes.Clear();
			Siemens.Siprotec.SclNET.SclSubNetwork snetwork = root.Tag as Siemens.Siprotec.SclNET.SclSubNetwork;
			
			if (snetwork.ConnectedAPCount <= 0)
				return;

			foreach(Siemens.Siprotec.SclNET.SclConnectedAP scap in snetwork.ConnectedAPs)
			{
				root.Nodes.Add(new Siemens.PTD.Controls.TreeListViewNode(scap));
			}
		}

		/// <summary>
		/// Rebuilds the station's children, with a new disconnected-access-point folder first and
		/// then every subnetwork. Each subnetwork node is expandable only when it has connected
		/// access points, so its children load on first expand.
		/// </summary>
		private static void FillStation(Siemens.PTD.Controls.TreeListViewNode root)
		{
			if (root == null || root.Tag == null)
				return;

			root.Nodes.Clear();
			Siemens.Fenbelia.IEC61850Logic.SyskonObjects.DisconnectedAccessPoints dap = new Siemens.Fenbelia.IEC61850Logic.SyskonObjects.DisconnectedAccessPoints();

			Siemens.PTD.Controls.TreeListViewNode node = new Siemens.PTD.Controls.TreeListViewNode(dap);
			root.Nodes.Add( node );
			if (dap.AccessPointList != null && dap.AccessPointList.Count > 0)
				node.Nodes.HasUnloadedChilds = true;
			// NoSort keeps the folder in its first position, which On_SclChildCountChanged relies
			// on.
			node.NoSort = true;

			// alle subnetze laden
			SclSubNetwork [] snetworks = Siemens.Fenbelia.IEC61850Logic.SclToolkit.SubnetworkTools.GetAllSubnetworks();
			if (null != snetworks && snetworks.Length > 0)
			{
				foreach(SclSubNetwork network in snetworks)
				{
					node = new Siemens.PTD.Controls.TreeListViewNode(network);
					root.Nodes.Add( node );
					if (network.ConnectedAPCount > 0)
						node.Nodes.HasUnloadedChilds = true;
				}
			}
		}

		#endregion

		#region Helpprovider
		/// <summary>
		/// Sets the help file, then maps each control's designer keyword to help content. The
		/// properties panel and the property grid reuse the grid's keyword.
		/// </summary>
		public void SetupHelpProvider(string helpNamespace)
		{
			m_HelpProvider.HelpNamespace = helpNamespace;
			HelpMapping.SetHelpForKey(ref m_HelpProvider, this, m_HelpProvider.GetHelpKeyword(this));
			HelpMapping.SetHelpForKey(ref m_HelpProvider, m_labelSubnetze, m_HelpProvider.GetHelpKeyword(m_labelSubnetze));
			HelpMapping.SetHelpForKey(ref m_HelpProvider, m_gridControlSubnetze, m_HelpProvider.GetHelpKeyword(m_gridControlSubnetze));
			HelpMapping.SetHelpForKey(ref m_HelpProvider, m_panelEigenschaften, m_HelpProvider.GetHelpKeyword(m_gridControlSubnetze));
			HelpMapping.SetHelpForKey(ref m_HelpProvider, m_propertyGridEigenschaften, m_HelpProvider.GetHelpKeyword(m_gridControlSubnetze));
		}

		/// <summary>
		/// Turns F1 help on or off for all five help-bound controls together.
		/// </summary>
		public void EnableHelpProvider(bool onOff)
		{
			m_HelpProvider.SetShowHelp(this, onOff);
			m_HelpProvider.SetShowHelp(m_labelSubnetze, onOff);
			m_HelpProvider.SetShowHelp(m_gridControlSubnetze, onOff);
			m_HelpProvider.SetShowHelp(m_panelEigenschaften, onOff);
			m_HelpProvider.SetShowHelp(m_propertyGridEigenschaften, onOff);
		}

		/// <summary>
		/// Picks a property help page from the type name of the selection. Both access-point types
		/// share one page. An unknown name, including the empty string sent for an empty selection,
		/// leaves the topics unchanged.
		/// </summary>
		private void On_SetHelpKeyWordForProperties(string objectTypeName)
		{
			string strHelpfileName = null;
			switch (objectTypeName)
			{
				case "SclSubstation":
					strHelpfileName = "Eigenschaften\\Eigenschaften_Station.htm";
					break;

				case "SclSubNetwork":
					strHelpfileName = "Eigenschaften\\Eigenschaften_Subnetz.htm";
					break;

				case "SclAccessPoint":
					strHelpfileName = "Eigenschaften\\Eigenschaften_Zugangspunkt.htm";
					break;

				case "SclConnectedAP":
					strHelpfileName = "Eigenschaften\\Eigenschaften_Zugangspunkt.htm";
					break;

				case "DisconnectedAccessPoints":
					strHelpfileName = "Eigenschaften\\Eigenschaften_Neue_Geraete.htm";
					break;

				default:
					break;
			}
			
			try
			{	
				if(strHelpfileName != null)
				{
					HelpMapping.SetHtmlHelpTopic(ref m_HelpProvider, m_panelEigenschaften, strHelpfileName);
					HelpMapping.SetHtmlHelpTopic(ref m_HelpProvider, m_propertyGridEigenschaften, strHelpfileName);
					HelpMapping.SetHtmlHelpTopic(ref m_HelpProvider, m_gridControlSubnetze, strHelpfileName);
				}
			}
			catch(Exception ex)
			{
				// A failure while setting topics shows its message and then its stack trace in two
				// separate boxes.
				System.Windows.Forms.MessageBox.Show(ex.Message);
				System.Windows.Forms.MessageBox.Show(ex.StackTrace);
			}
		}
		#endregion

		#region Siemens.PTD.Controls.ISupportTLVContextMenu Members

		/// <summary>
		/// Builds the tree's context menu from the common type of the selection, which it also
		/// stores in m_SelectedType. Subnetwork and access-point selections get only their enabled
		/// edit items, and the export item is added only for connected access points.
		/// </summary>
		public System.Collections.ArrayList TLV_ContextMenu(Siemens.PTD.Controls.TreeListView tlv)
		{
			ArrayList returnValue = new ArrayList();
			
			// check for all selected nodes the type!
			Siemens.PTD.Controls.TreeListViewNode[] nodes = m_TLV.SelectedNodes;
			if (nodes == null || nodes.Length <= 0)
				return returnValue;

			m_SelectedType = null;
			foreach(Siemens.PTD.Controls.TreeListViewNode nodex in nodes)
			{
				if (nodex.Tag == null)
				{
					m_SelectedType = null;
					break;
				}

				if (m_SelectedType == null)
					m_SelectedType = nodex.Tag.GetType();
				else if (m_SelectedType != nodex.Tag.GetType())
				{
					m_SelectedType = null;
					break;
				}
			}

			if (m_SelectedType == typeof(SclSubstation))
			{
				returnValue.Add( m_BarItem_AddSubnet_C );

				// The station entries also include the MainFrame's import and MAC-reassignment
				// items, found two parent levels up.
				MainFrame mf = Parent.Parent as MainFrame;
				if (mf != null)
				{
					returnValue.Add(mf.StationImportSubstationSectionContextMenuItem);
					// Append Station Reassign Virt. MAC Address Cmd
					returnValue.Add(mf.StationReassignVirtualMACAddressesMenuItem);
				}
			}
			else if (m_SelectedType == typeof(SclSubNetwork))
			{
				if( m_BarItem_Cut.Enabled )
					returnValue.Add( m_BarItem_Cut );
				if( m_BarItem_Copy.Enabled )
					returnValue.Add( m_BarItem_Copy );
       					
				if( m_BarItem_Paste.Enabled )
					returnValue.Add( m_BarItem_Paste );
				if( m_BarItem_Delete.Enabled )
					returnValue.Add( m_BarItem_Delete );
				if( m_BarItem_Automatic_Addressing_C.Enabled )
					returnValue.Add( m_BarItem_Automatic_Addressing_C );
			}
			else if (m_SelectedType == typeof(SclConnectedAP) || m_SelectedType == typeof(SclAccessPoint))
			{
				if( m_BarItem_Cut.Enabled )
					returnValue.Add( m_BarItem_Cut );
				if( m_BarItem_Copy.Enabled )
					returnValue.Add( m_BarItem_Copy );

				if( m_BarItem_Paste.Enabled )
					returnValue.Add( m_BarItem_Paste );
				if( m_BarItem_Delete.Enabled )
					returnValue.Add( m_BarItem_Delete );
			}

			if (m_SelectedType == typeof(SclConnectedAP) && m_barItem_Export_Device.Enabled)
				returnValue.Add(m_barItem_Export_Device);

			return returnValue;
		}

		/// <summary>
		/// Names the context-menu items that start a new group, based on the type stored by
		/// TLV_ContextMenu. Only subnetwork selections return an entry.
		/// </summary>
		public System.Collections.ArrayList TLV_ContextMenuGroups(Siemens.PTD.Controls.TreeListView tlv)
		{
			ArrayList returnValue = new ArrayList();
			
			// only per type
			if (m_SelectedType == typeof(SclConnectedAP) || m_SelectedType == typeof(SclAccessPoint))
			{
				// nothing here
			}
			else if (m_SelectedType == typeof(SclSubNetwork))
			{
				if( m_BarItem_Automatic_Addressing_C.Enabled )
					returnValue.Add( m_BarItem_Automatic_Addressing_C );
			}
			return returnValue;
		}
		#endregion
		#region IMergeMenu Members

		/// <summary>
		/// Returns a copy of the item list for a menu category, or null when the category is
		/// unknown. The copy lets the substation-section item be dropped without changing the
		/// table.
		/// </summary>
		public object[] GetMenu(string menu)
		{
			if (!m_MenuTable.ContainsKey(menu))
				return null;

			ArrayList menuTmp = m_MenuTable[menu] as ArrayList;
			ArrayList retVal = new ArrayList(menuTmp);
			// this menu-item should never inserted into the menu, only into the
			// context-menu !
			if (menuTmp.Contains(m_BarItem_AddSubstSection))
				retVal.Remove(m_BarItem_AddSubstSection);
			return retVal.ToArray(typeof(object)) as object[];
		}

		/// <summary>
		/// Lists the items that begin a separator group in each merged menu, with null for other
		/// menus.
		/// </summary>
		public object[] GetGroupBegins(string menu)
		{
			switch (menu)
			{
				case "Edit":
					return new object[] {
					 m_BarItem_Cut,
					 m_BarItem_Delete,
					 m_BarItem_Rename,
					 m_BarItem_Automatic_Addressing };

				case "View":
					return new object[] { 
					   m_BarItem_View_Eigenschaftenfenster };

				case "Toolbar":
					return new object[] {
					  m_BarItem_Automatic_Addressing,
						m_BarItem_Cut,
						m_BarItem_AddSubnet,
						MainFrame.GetMe(this).StationReassignVirtualMACAddressesMenuItem,
						m_BarItem_Automatic_Addressing	// per IKIS-1723
						};

				default:
					return null;
			}
		}

		/// <summary>
		/// The toolbar order is cut, copy, paste, delete, automatic addressing, the main frame's
		/// MAC reassignment, then add subnet.
		/// </summary>
		public object[] GetToolbarItems()
		{
			return new object[] {
					  m_BarItem_Cut,
						m_BarItem_Copy,
						m_BarItem_Paste,
						m_BarItem_Delete,
						m_BarItem_Automatic_Addressing,
						MainFrame.GetMe(this).StationReassignVirtualMACAddressesMenuItem,
						m_BarItem_AddSubnet
					  };
		}

		#endregion

		#region IPrintableSource - Members
		/// <summary>
		/// Only the tree grid is printed, with the caption label's text as its title.
		/// </summary>
		public object [] GetObjectsToPrint()
		{
			// nur gridcontrol
			Siemens.PTD.PrintingObject po = new Siemens.PTD.PrintingObject(m_gridControlSubnetze, m_labelSubnetze.Text);
			return (new object[] { po });
		}
		#endregion
		
		/// <summary>
		/// Returns the form's own bar manager, which owns every bar item declared in this form.
		/// </summary>
		[CLSCompliant(false)]
		public Syncfusion.Windows.Forms.Tools.XPMenus.MainFrameBarManager GetMainFrameBarManager()
		{
			return m_FrameManager as Syncfusion.Windows.Forms.Tools.XPMenus.MainFrameBarManager;
		}


		#region Function for TLV-Callbacks

		/// <summary>
		/// Loads a node's children on its first expand. The flag is cleared first, so later expands
		/// keep the loaded nodes, and the loader is chosen by the runtime type name of the node's
		/// Tag.
		/// </summary>
		private void On_TLV_BeforeExpand(Siemens.PTD.Controls.TreeListViewNode node)
		{
			if (node == null || node.Tag == null || node.Nodes.HasUnloadedChilds == false )
				return;

			node.Nodes.HasUnloadedChilds = false;

			m_TLV.BeginUpdate();
			switch(node.Tag.GetType().Name)
			{
				case "SclSubstation":
					FillStation(node);
					break;
				
				case "DisconnectedAccessPoints":
					FillDefaultSubnetwork(node);
					break;

				case "SclSubNetwork":
					FillSclSubnetwork(node);
					break;
			}
			m_TLV.EndUpdate(node);
		}

		/// <summary>
		/// An empty localized header falls back to the column key itself, while a null result is
		/// passed on unchanged.
		/// </summary>
		private string On_TLV_CreateColumnHeader(string columnkey)
		{
			string returnValue = MessageTable.GetTLVHeader(columnkey);
			if( returnValue!=null && returnValue.Length == 0 )
				returnValue = columnkey;
			return returnValue;
		}

		/// <summary>
		/// Recomputes which bar items are enabled, and what their Tags hold, from the new
		/// selection. Everything starts disabled except the main substation-section item, so a
		/// mixed or untagged selection leaves only that item on.
		/// </summary>
		private void On_TLV_SelectedNodesEvent(Siemens.PTD.Controls.TreeListView tlv, Siemens.PTD.Controls.TreeListViewNode[] nodes)
		{
			m_BarItem_Automatic_Addressing.Enabled = false;
			m_BarItem_Automatic_Addressing_C.Enabled = false;
			m_BarItem_Cut.Enabled = false;
			m_BarItem_Copy.Enabled = false;
			m_BarItem_Paste.Enabled = false;
			m_BarItem_Delete.Enabled = false;
			m_BarItem_AddSubnet.Enabled = false;
			m_BarItem_AddSubnet_C.Enabled = false;
			m_barItem_Export_Device.Enabled = false;
			// need always for unspecifed/multiselection
			m_BarItem_AddSubstSection.Enabled = true;
			m_BarItem_AddSubstSection_C.Enabled = false;
			MainFrame.GetMe(this).StationReassignVirtualMACAddressesMenuItem.Enabled = false;
			MainFrame.GetMe(this).StationImportSubstationSectionContextMenuItem.Enabled = false;

			if (nodes == null || nodes.Length <= 0)
			{
				// An empty selection clears the property grid and sends an empty type name to the
				// help mapping.
				NetzwerkFasPropertyGrid.SelectedObject = null;
				On_SetHelpKeyWordForProperties(string.Empty);
				return;
			}

			Type type = null;
			// Finds the common Tag type. A mixed selection returns early with the items left
			// disabled and the property grid unchanged.
			foreach(Siemens.PTD.Controls.TreeListViewNode nodex in nodes)
			{
				if (nodex.Tag == null)
				{
					break;
				}

				if (type == null)
					type = nodex.Tag.GetType();
				else if (type != nodex.Tag.GetType())
				{
					type = null;
					break;
				}
			}

			if (type == null)
				return;

			On_SetHelpKeyWordForProperties(type.Name);

			// The active control is remembered before SelectedObject changes and refocused
			// afterwards, so focus stays where it was.
			Control c = this.ActiveControl;
			// The property grid shows an object only for a single selection and is cleared for
			// multiple nodes.
			if (nodes.Length == 1)
			{
				// tooltips ermöglichen
				if (m_HelpProvider != null)
					NetzwerkFasPropertyGrid.HelpProviderNamespace(m_HelpProvider.HelpNamespace);

				NetzwerkFasPropertyGrid.SelectedObject = nodes[0].Tag;
			}
			else
				NetzwerkFasPropertyGrid.SelectedObject = null;

			if (c != null)
			{
				c.Focus();
				this.ActiveControl = c;
			}

			// A single station enables the add items and stores the station node in their Tags.
			// MAC reassignment is enabled only in expert mode.
			if (type == typeof(SclSubstation) && nodes.Length == 1)
			{
				// füge neuer subnetze teil des scd-kontext menu hinzu
				m_BarItem_AddSubnet.Enabled = true;
				m_BarItem_AddSubnet.Tag = nodes[0];
				m_BarItem_AddSubnet_C.Enabled = true;
				m_BarItem_AddSubstSection_C.Enabled = true;
				m_BarItem_AddSubnet_C.Tag = nodes[0];
				m_BarItem_AddSubstSection_C.Tag = nodes[0];
				// reassign
				MainFrame.GetMe(this).StationReassignVirtualMACAddressesMenuItem.Enabled = MainFrame.GetMe(this).IsExpertMode;
				MainFrame.GetMe(this).StationImportSubstationSectionContextMenuItem.Enabled = true;
			}
			else
				
				if (type == typeof(SclAccessPoint) || type == typeof(SclConnectedAP))
			{
				if (type == typeof(SclConnectedAP))
				{
					m_BarItem_Automatic_Addressing.Enabled = false;
					m_BarItem_Automatic_Addressing.Tag = null;
					m_BarItem_Automatic_Addressing_C.Enabled = false;
					m_BarItem_Automatic_Addressing_C.Tag = null;

					// xml-export
					m_barItem_Export_Device.Enabled = true;
				}

				m_BarItem_Cut.Enabled = true;
				// The existing CutCopyElements is reused, so the OldNodes of the last cut survive
				// and the cut handler can clear their highlight.
				CutCopyElements boat = (m_BarItem_Cut.Tag != null && m_BarItem_Cut.Tag is CutCopyElements ?
					m_BarItem_Cut.Tag as CutCopyElements : new CutCopyElements());
				boat.NewNodes = nodes;
				m_BarItem_Cut.Tag = boat;
				// The export item shares the same CutCopyElements as its Tag.
				m_barItem_Export_Device.Tag = boat;
			}
			else if (type == typeof(SclSubNetwork))
			{
				// Paste is enabled for one selected subnetwork only when no cut node is parentless
				// or already under it. For example, nodes cut from subnetwork A can be pasted into
				// B but not back into A.
				if (nodes.Length == 1 
					&& m_BarItem_Paste.Tag != null && m_BarItem_Paste.Tag is Siemens.PTD.Controls.TreeListViewNode[])
				{
					bool bEnabled = true;
					Siemens.PTD.Controls.TreeListViewNode[] aaps = m_BarItem_Paste.Tag as Siemens.PTD.Controls.TreeListViewNode[];
					foreach(Siemens.PTD.Controls.TreeListViewNode aap in aaps)
					{
						if (aap.Parent == null || aap.Parent == nodes[0])
						{
							bEnabled = false;
							break;
						}
					}
				
					m_BarItem_Paste.Enabled = bEnabled;
				}

				m_BarItem_Automatic_Addressing.Enabled = true;
				// The automatic-addressing and delete items receive the whole selection array as
				// their Tag.
				m_BarItem_Automatic_Addressing.Tag = nodes;
				m_BarItem_Automatic_Addressing_C.Enabled = true;
				m_BarItem_Automatic_Addressing_C.Tag = nodes;
				m_BarItem_Delete.Enabled = true;
				m_BarItem_Delete.Tag = nodes;
			}

		}
		#endregion

		#region TLV Events

		/// <summary>
		/// Allows a drag only when every dragged node is tagged with the same access-point type. A
		/// mixed selection or an empty array is refused.
		/// </summary>
		private bool On_TLV_QueryDrag(object sender, object[] object2move)
		{
			if (object2move == null)
				return false;

			Type type = null;
			foreach(Siemens.PTD.Controls.TreeListViewNode node in object2move)
			{
				if (node.Tag == null)
				{
					break;
				}

				if (type == null)
					type = node.Tag.GetType();
				else if (type != node.Tag.GetType())
				{
					type = null;
					break;
				}
			}
			if (type == typeof(SclConnectedAP) || type == typeof(SclAccessPoint))
				return true;
			return false;
		}

		/// <summary>
		/// Offers a move only onto a tagged subnetwork node that is not the current parent of the
		/// first dragged node.
		/// </summary>
		private System.Windows.Forms.DragDropEffects On_TLV_DragOver(Siemens.PTD.Controls.DragDropEventArgs args)
		{
			// drop nur auf ein anderes Subnetz
			if (args.Objects2Move == null || args.Objects2Move.Length <= 0 || args.TargetParent == null)
				return DragDropEffects.None;

			// Menge der Ausgangsknoten (selektierte Knoten)
			// selects all AAPs which where drops over the tree
			Siemens.PTD.Controls.TreeListViewNode sources = args.Objects2Move[0] as Siemens.PTD.Controls.TreeListViewNode;

			if (args.TargetParent == sources.Parent)	// same to move to
				return DragDropEffects.None;

			if ((args.TargetParent as Siemens.PTD.Controls.TreeListViewNode).Tag == null)
				return DragDropEffects.None;

			if ((args.TargetParent as Siemens.PTD.Controls.TreeListViewNode).Tag is SclSubNetwork)
				return DragDropEffects.Move;

			return DragDropEffects.None;
		}

		/// <summary>
		/// Checks that the drop target is a subnetwork node and that the first dragged node is
		/// tagged, then moves every dragged node. The true result reports that the drop was
		/// accepted.
		/// </summary>
		private bool On_TLV_DragDrop(Siemens.PTD.Controls.DragDropEventArgs args)
		{
			if (args.Objects2Move == null || args.Objects2Move.Length <= 0 ||
				!(args.TargetParent is Siemens.PTD.Controls.TreeListViewNode) ||
				(args.TargetParent as Siemens.PTD.Controls.TreeListViewNode).Tag == null)
				return false;

			// FAS-Daten-Object, 'source' will be moved to
			SclSubNetwork destination = (args.TargetParent as Siemens.PTD.Controls.TreeListViewNode).Tag as SclSubNetwork;
			if (destination == null) // bullshit!
				return false;

			// Menge der Ausgangsknoten (selektierte Knoten) --> first node has the clue about selections in the treeview
			Siemens.PTD.Controls.TreeListViewNode node2test = args.Objects2Move[0] as Siemens.PTD.Controls.TreeListViewNode;
			if (node2test == null || node2test.Tag == null)
				return false;

			// all APs in the treeview must be moved ("drag some selected nodes")
			MoveAccessPoints(ref destination, args.Objects2Move);
			return true;
		}
		#endregion

		/// <summary>
		/// Checks that every node holds the same access-point type, fixed by the first node, and
		/// moves the objects into the target subnetwork with one command. Any check or command
		/// failure shows the same paste error.
		/// </summary>
		private void MoveAccessPoints(ref SclSubNetwork targetsubnet, object [] nodes)
		{
			// look for accesspoints/connectedaps by the flag within the treeview --> selection of the user
			// only this items has the order to move from one subtwork to the other...
			// tell the history manager about current status...

			Type accPointType = null;
			ArrayList foundObjects = new ArrayList();
			foreach(Siemens.PTD.Controls.TreeListViewNode node in nodes)
			{
				// aller zuerst: selektionswünsche übernehmen und daraus schlüsse ziehen...
				if (accPointType == null)
				{
					// The first node decides the type. A node that is not an access point aborts
					// before any change.
					accPointType = (node.Tag is SclConnectedAP || node.Tag is SclAccessPoint ? node.Tag.GetType() : null);
					if (accPointType == null)
					{
						MessageBox.Show("Network.PasteAccPointErr", MessageBoxButtons.OK, MessageBoxIcon.Error);
						return;
					}
				}
				if (node.Tag == null || node.Tag.GetType() != accPointType)
				{
					MessageBox.Show("Network.PasteAccPointErr", MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}
				foundObjects.Add(node.Tag);
			}

			// jetzt die magie und move-down aus den ausgewählten typen und zielen
			// create cursor via saving old... user might drop many files ...
			Cursor cur = this.Cursor;
			// The wait cursor covers the command, and the cursor is reset on every path.
			this.Cursor = Cursors.WaitCursor;

			Siemens.Fenbelia.IEC61850Logic.Commands.MoveAccessPoints cmd = new Siemens.Fenbelia.IEC61850Logic.Commands.MoveAccessPoints();

			if (accPointType == typeof(SclConnectedAP))
			{
				if (!cmd.Initialize((SclConnectedAP[])foundObjects.ToArray(accPointType), targetsubnet) ||
					!Siemens.PTD.CommandHandling.CommandManager.Instance.Execute(cmd))
				{
					// cursor zurücksetzen und fehler melden
					this.Cursor = cur;
					MessageBox.Show("Network.PasteAccPointErr", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
			else if (accPointType == typeof(SclAccessPoint))
			{
				if (!cmd.Initialize((SclAccessPoint[])foundObjects.ToArray(accPointType), targetsubnet) ||
					!Siemens.PTD.CommandHandling.CommandManager.Instance.Execute(cmd))
				{
					// cursor zurücksetzen und fehler melden
					this.Cursor = cur;
					MessageBox.Show("Network.PasteAccPointErr", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
			else
			{
				this.Cursor = cur;
				MessageBox.Show("Network.PasteAccPointErr", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			// reset...
			this.Cursor = cur;
		}

		#region Generisch

		/// <summary>
		/// Reacts to focus by the control's runtime type name. The label passes focus on to the
		/// grid. The grid highlights the label, attaches the delete handler and refreshes the item
		/// states. Any other control disables delete.
		/// </summary>
		private void On_Enter(object sender, System.EventArgs e)
		{
			if (sender == null)
				return;

			PTD.Trace.WriteLineIf(s_traceSwitch.TraceVerbose, "Enter: " + sender.GetType().Name);

			switch (sender.GetType().Name)
			{
				case "Label":
					m_gridControlSubnetze.Focus();
					this.ActiveControl = m_gridControlSubnetze;
					break;
				
				case "GridControl":
					Syncfusion.Windows.Forms.Grid.GridControl gc = sender as Syncfusion.Windows.Forms.Grid.GridControl;
					if (gc == null)
						return;

					m_labelSubnetze.BackColor = SystemColors.ActiveCaption;
					m_labelSubnetze.ForeColor = SystemColors.ActiveCaptionText;

					// Each Enter on the grid adds the delete handler once and each Leave removes
					// it, so delete acts only while the grid has focus.
					m_BarItem_Delete.Click += new EventHandler(On_BarItem_Delete_Click);
					// Re-running the selection handler restores the item states and Tags for the
					// current selection when focus returns.
					On_TLV_SelectedNodesEvent(m_TLV, m_TLV.SelectedNodes);
					break;

				default:
					m_BarItem_Delete.Enabled = false;
					break;
			}
		}

		private void On_Leave(object sender, System.EventArgs e)
		{
			if (sender == null)
				return;
			PTD.Trace.WriteLineIf(s_traceSwitch.TraceVerbose, "Leave: " + sender.GetType().Name);

			switch (sender.GetType().Name)
			{
				case "GridControl":
					m_labelSubnetze.BackColor = SystemColors.Control;
					m_labelSubnetze.ForeColor = SystemColors.ControlText;
					// Removes the handler added on Enter, so repeated focus changes do not add up
					// duplicate handlers.
					m_BarItem_Delete.Click -= new EventHandler(On_BarItem_Delete_Click);
					break;

				default:
					break;
			}
		}

		/// <summary>
		/// Tab moves focus from the grid to the property grid and sets it as the active control.
		/// </summary>
		private void On_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Tab)
			{
				m_propertyGridEigenschaften.Focus();
				this.ActiveControl = m_propertyGridEigenschaften;
			}
		}
		#endregion

		#region Expert-Mode Eigenschaft.

		/// <summary>
		/// Passes the main frame's expert-mode flag to the property-grid helper whenever the mode
		/// changes.
		/// </summary>
		private void On_MF_ExpertModeChanged(object sender, EventArgs e)
		{
			NetzwerkFasPropertyGrid.IsExpertMode = MainFrame.GetMe(this).IsExpertMode;
		}

		#endregion

	}
}
