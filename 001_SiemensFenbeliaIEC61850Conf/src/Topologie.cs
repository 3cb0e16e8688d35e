/*
 * Shows the substation part of the loaded SCL model as a tree, next to a docked property grid, and
 * turns user actions into model commands. Reload rebuilds the whole tree whenever the file manager
 * reports a new root. It also attaches the BasicTools change handlers, which patch the tree by
 * finding the node whose Tag is the changed container. Selecting a node sets which menu items are
 * enabled for that element class and wraps the element in a TopFas object for the grid. Cut, copy,
 * paste, delete, insert and drag-and-drop build AddSclItem, PasteTopologyItem, MoveSclItem or
 * RecursiveRemoveSclItem commands and run them through CommandManager; none of these handlers add
 * or remove tree nodes themselves. Menu items are handed to a host through the menu getters, and
 * tree, dock and menu state travel through session mementos.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Siemens.Fenbelia.IEC61850Conf.SessionMemory;
using Siemens.Fenbelia.IEC61850Logic.Control;
using Syncfusion.Windows.Forms.Tools;
using Syncfusion.Windows.Forms.Tools.XPMenus;
using Siemens.Fenbelia.IEC61850Logic.Commands;
using Siemens.Fenbelia.IEC61850Logic.SclToolkit;
using Siemens.PTD.CommandHandling;
using Siemens.Siprotec.SclNET;
using Siemens.Fenbelia.IEC61850Msg;

namespace Siemens.Fenbelia.IEC61850Conf
{
  /// <summary>
  /// Stellt die Darstellung von Objecten in einer Baumstruktur bzw. Tabellansicht zur Verfügung.
  /// </summary>
  public class Topologie : Form,
                           IMergeMenu
  {
    /// <summary>
    /// Static handle to this form's property grid, set in the constructor.
    /// On_SubstationDec_ItemChanged refreshes the grid through it. If several Topologie forms are
    /// constructed, the field points at the grid of the last one.
    /// </summary>
    public static PropertyGrid s_PropertyGrid;
    
    #region enums
    /// <summary>
    /// Keys in the session hashtable built by On_SessionManager_RequestProjectSessionData and read
    /// back by On_SessionManager_RestoreProjectSessionData. The tree state is stored under the
    /// string key "TreeState" instead.
    /// </summary>
    private enum SessionMemoryKeys 
    {
      MenuState,
      DockState,
      PropertiesVisible
    }
    #endregion
    #region privateData

    /// <summary>
    /// The element most recently passed to CreateFas. On_MF_ExpertModeChanged rebuilds the grid
    /// wrapper from it when the expert mode flips.
    /// </summary>
    private Siprotec.SclNET.SclContainer m_SelectedItem = null;
    #endregion

    #region Controls

    private System.ComponentModel.IContainer components;
    private Syncfusion.Windows.Forms.Tools.DockingManager m_dockingManagerTopologie;
    private System.Windows.Forms.TreeView m_treeViewAnlage;
    private System.Windows.Forms.Label m_labelAnlage;
    private System.Windows.Forms.Panel m_panelEigenschaften;
    private System.Windows.Forms.PropertyGrid m_propertyGridEigenschaften;
    private Syncfusion.Windows.Forms.Tools.DockingClientPanel m_dockingClientPanelTopologie;
    /// <summary>
    /// Owns every BarItem of this form. Its Categories list gives the names that CategoryIndex
    /// values 0, 1 and 2 refer to; the constructor reads them to build m_MenuTable.
    /// </summary>
    private Syncfusion.Windows.Forms.Tools.XPMenus.MainFrameBarManager m_FrameManager;
    private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem m_BarItem_View_Eigenschaftenfenster;
    private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem m_barItem_Paste;
    private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem m_barItem_Insert_VoltageLevel;
    private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem m_barItem_Copy;
    private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem m_barItem_Cut;
    private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem m_barItem_Delete;
    private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem m_barItem_Insert_Bay;
    private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem m_barItem_Insert_LNode;
    private System.Windows.Forms.HelpProvider m_HelpProvider;
    private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem m_barItem_Insert_ConductingEquipment;
    private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem m_barItem_Insert_SubEquipment;
    private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem m_barItem_Insert_Terminal;
    private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem m_barItem_Insert_ConnectivityNode;
    private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem m_barItem_Insert_TapChanger;
    private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem m_barItem_Insert_TransformerWinding;
    private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem m_barItem_Insert_Function;
    private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem m_barItem_Insert_SubFunction;
    private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem m_barItem_Insert_GeneralEquipment;
    private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem m_barItem_Insert_PowerTransformer;

    #endregion

	
    private static readonly Siemens.PTD.TraceSwitch s_traceSwitch =
                       new Siemens.PTD.TraceSwitch("FENBELIA_IEC61850Conf_Topologie",
                                                   "Alle Traceausgaben im Zusammenhang mit der Topologie-Ansicht");
	
    /// <summary>
    /// Sets up the form after the designer code has run. It wires the events on the session
    /// manager, the file manager and the tree, links the properties panel and its menu item, and
    /// groups the bar items by category name for GetMenu.
    /// </summary>
    public Topologie()
    {
      InitializeComponent();

      // icons on menu/toolbar buttons
      m_barItem_Insert_Bay.ImageIndex               = 19;
      // These assignments run after InitializeComponent, so they override the ImageIndex values
      // loaded from resources. Each value equals what GetIconNummber returns for the class the
      // item inserts (Bay 19, Terminal 24, ConnectivityNode 22 and so on), so a menu icon matches
      // the icon of the node it creates. Keep the two lists in step.
      m_barItem_Insert_Terminal.ImageIndex          = 24;
      m_barItem_Insert_ConnectivityNode.ImageIndex  = 22;
      m_barItem_Insert_ConductingEquipment.ImageIndex = 20;
      m_barItem_Insert_LNode.ImageIndex               = 23;
      m_barItem_Insert_SubEquipment.ImageIndex      = 21;
      m_barItem_Insert_VoltageLevel.ImageIndex      = 18;
      m_barItem_Insert_Function.ImageIndex          = 40;
      m_barItem_Insert_SubFunction.ImageIndex       = 40;
      m_barItem_Insert_GeneralEquipment.ImageIndex  = 40;
      m_barItem_Insert_TapChanger.ImageIndex        = 40;
      m_barItem_Insert_PowerTransformer.ImageIndex  = 40;
      m_barItem_Insert_TransformerWinding.ImageIndex = 40;
      
      m_CopyCointainer = null;
      m_CutCointainer = null;

      // These subscriptions are on singletons and keep this form reachable. Dispose removes them
      // using freshly built delegates; that works because delegate equality compares target and
      // method.
      SessionManager.Instance.RequestProjectSessionData += new SessionManager.RequestSessionDataEventHandler(On_SessionManager_RequestProjectSessionData);
      SessionManager.Instance.RestoreProjectSessionData += new SessionManager.RestoreSessionDataEventHandler(On_SessionManager_RestoreProjectSessionData);

      // Until the first ScdRootChanged event arrives, the tree stays empty and all BasicTools
      // handlers stay detached.
      SclFileManager.Instance.ScdRootChanged += new EventHandler(Reload);

      // Dem PropertyGrid eine global gültige "Funktion" geben, indem es zugewiesen wird an eine statische WindowsProperty
      s_PropertyGrid = m_propertyGridEigenschaften; 
      
      // Dem MenueItem das zugehörige Panel zuordnen
      m_BarItem_View_Eigenschaftenfenster.Tag = m_panelEigenschaften;
      // Dem Panel den zugehörigen MenueItem zuordnen 
      m_panelEigenschaften.Tag                = m_BarItem_View_Eigenschaftenfenster;
           
      // AllowDrop is set to true in InitializeComponent; without it these drag handlers would
      // never receive a drop.
      m_treeViewAnlage.ItemDrag += new ItemDragEventHandler(this.m_treeViewAnlage_ItemDrag);
      m_treeViewAnlage.DragOver += new DragEventHandler(this.m_treeViewAnlage_DragOver);
      m_treeViewAnlage.DragDrop += new DragEventHandler(this.m_treeViewAnlage_DragDrop);

      // Builds m_MenuTable in two passes. The first pass maps each category index to its name. The
      // second pass appends each bar item to the list of its category's name. For example, every
      // item with CategoryIndex 2 ends up in one ArrayList under the third category name. An item
      // whose CategoryIndex has no category is left out.
      m_MenuTable = new Hashtable();
      Hashtable indexHashtable = new Hashtable();
      foreach (string key in m_FrameManager.Categories)
      {
        int index = m_FrameManager.Categories.IndexOf(key);
        if (index >= 0)
           indexHashtable.Add(index,key);
      }
      foreach (BarItem baritem in (ArrayList)m_FrameManager.Items)
      {
        int key = baritem.CategoryIndex;
       if (indexHashtable.ContainsKey(key))
       {
         string menu = indexHashtable[key] as string;
         if (!m_MenuTable.ContainsKey(menu))
           m_MenuTable.Add(menu, new ArrayList(new BarItem[] { baritem }));
         else
         {
           (m_MenuTable[menu] as ArrayList).Add(baritem);
         }
       }
      }
    }

    /// <summary>
    /// The single-slot clipboard. The cut and copy click handlers each clear the other slot, so at
    /// most one of the two is non-null. On_treeViewAnlage_AfterSelect reads them to decide whether
    /// Paste is enabled, paste uses them, and delete clears both.
    /// </summary>
    Siprotec.SclNET.SclContainer m_CopyCointainer = null;
    Siprotec.SclNET.SclContainer m_CutCointainer = null;
    /// <summary>
    /// Borrowed from the hosting MainFrame in Topologie_Load; they stay null when the form is not
    /// hosted that way.
    /// </summary>
    private ImageList m_SmallIconList = null;
    private ImageList m_LargeIconList = null;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing) 
    {
      // Besides disposing components, this detaches every external event handler. That includes
      // the BasicTools handlers, even if Reload never attached them, so that the singletons no
      // longer call into a disposed form.
      if (disposing)
      {
        if(components != null)
        {
          components.Dispose();
        }

        SessionManager.Instance.RequestProjectSessionData -= new SessionManager.RequestSessionDataEventHandler(On_SessionManager_RequestProjectSessionData);
        SessionManager.Instance.RestoreProjectSessionData -= new SessionManager.RestoreSessionDataEventHandler(On_SessionManager_RestoreProjectSessionData);
        SclFileManager.Instance.ScdRootChanged -= new EventHandler(Reload);
        BasicTools.SclChildCountChanged -= new SclChildCountChangedHandler(On_SubstationDec_ChildCountChanged);
        BasicTools.SclItemChanged -= new SclItemChangedHandler(On_SubstationDec_ItemChanged);
      }
      
      base.Dispose(disposing);
    }

    #region Windows.Form Designer-Code

    /// <summary>
    /// Required method for Designer support - do not modify the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() 
    {
      this.components = new System.ComponentModel.Container();
      System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Siemens.Fenbelia.IEC61850Conf.Topologie));
      this.m_dockingManagerTopologie = new Syncfusion.Windows.Forms.Tools.DockingManager(this.components);
      this.m_panelEigenschaften = new System.Windows.Forms.Panel();
      this.m_propertyGridEigenschaften = new System.Windows.Forms.PropertyGrid();
      this.m_dockingClientPanelTopologie = new Syncfusion.Windows.Forms.Tools.DockingClientPanel();
      this.m_labelAnlage = new System.Windows.Forms.Label();
      this.m_treeViewAnlage = new System.Windows.Forms.TreeView();
      this.m_FrameManager = new Syncfusion.Windows.Forms.Tools.XPMenus.MainFrameBarManager(this.components, this);
      this.m_barItem_Cut = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
      this.m_barItem_Copy = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
      this.m_BarItem_View_Eigenschaftenfenster = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
      this.m_barItem_Paste = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
      this.m_barItem_Delete = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
      this.m_barItem_Insert_VoltageLevel = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
      this.m_barItem_Insert_Bay = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
      this.m_barItem_Insert_ConductingEquipment = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
      this.m_barItem_Insert_SubEquipment = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
      this.m_barItem_Insert_LNode = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
      this.m_barItem_Insert_Terminal = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
      this.m_barItem_Insert_ConnectivityNode = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
      this.m_barItem_Insert_PowerTransformer = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
      this.m_barItem_Insert_TapChanger = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
      this.m_barItem_Insert_TransformerWinding = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
      this.m_barItem_Insert_Function = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
      this.m_barItem_Insert_SubFunction = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
      this.m_barItem_Insert_GeneralEquipment = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
      this.m_HelpProvider = new System.Windows.Forms.HelpProvider();
      ((System.ComponentModel.ISupportInitialize)(this.m_dockingManagerTopologie)).BeginInit();
      this.m_panelEigenschaften.SuspendLayout();
      this.m_dockingClientPanelTopologie.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.m_FrameManager)).BeginInit();
      this.SuspendLayout();
      // 
      // m_dockingManagerTopologie
      // 
      this.m_dockingManagerTopologie.CloseEnabled = false;
      this.m_dockingManagerTopologie.DisallowFloating = true;
      this.m_dockingManagerTopologie.DockLayoutStream = ((System.IO.MemoryStream)(resources.GetObject("m_dockingManagerTopologie.DockLayoutStream")));
      this.m_dockingManagerTopologie.EnableContextMenu = false;
      this.m_dockingManagerTopologie.HostControl = this;
      this.m_dockingManagerTopologie.DockStateChanged += new Syncfusion.Windows.Forms.Tools.DockStateChangeEventHandler(this.OnDockingManager_DockStateChanged);
      this.m_dockingManagerTopologie.SetDockLabel(this.m_panelEigenschaften, resources.GetString("m_dockingManagerTopologie.DockLabel"));
      this.m_dockingManagerTopologie.DockAllow += new Syncfusion.Windows.Forms.Tools.DockAllowEventHandler(this.m_dockingManagerTopologie_DockAllow);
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
      this.m_dockingManagerTopologie.SetEnableDocking(this.m_panelEigenschaften, true);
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
      this.m_propertyGridEigenschaften.Enter += new System.EventHandler(On_Enter_Property);
      this.m_propertyGridEigenschaften.Leave += new System.EventHandler(this.On_Leave_Property);
      // 
      // m_dockingClientPanelTopologie
      // 
      this.m_dockingClientPanelTopologie.AccessibleDescription = resources.GetString("m_dockingClientPanelTopologie.AccessibleDescription");
      this.m_dockingClientPanelTopologie.AccessibleName = resources.GetString("m_dockingClientPanelTopologie.AccessibleName");
      this.m_dockingClientPanelTopologie.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_dockingClientPanelTopologie.Anchor")));
      this.m_dockingClientPanelTopologie.AutoScroll = ((bool)(resources.GetObject("m_dockingClientPanelTopologie.AutoScroll")));
      this.m_dockingClientPanelTopologie.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("m_dockingClientPanelTopologie.AutoScrollMargin")));
      this.m_dockingClientPanelTopologie.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("m_dockingClientPanelTopologie.AutoScrollMinSize")));
      this.m_dockingClientPanelTopologie.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_dockingClientPanelTopologie.BackgroundImage")));
      this.m_dockingClientPanelTopologie.BorderStyle = System.Windows.Forms.BorderStyle.None;
      this.m_dockingClientPanelTopologie.Controls.Add(this.m_labelAnlage);
      this.m_dockingClientPanelTopologie.Controls.Add(this.m_treeViewAnlage);
      this.m_dockingClientPanelTopologie.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_dockingClientPanelTopologie.Dock")));
      this.m_dockingClientPanelTopologie.Enabled = ((bool)(resources.GetObject("m_dockingClientPanelTopologie.Enabled")));
      this.m_dockingClientPanelTopologie.Font = ((System.Drawing.Font)(resources.GetObject("m_dockingClientPanelTopologie.Font")));
      this.m_HelpProvider.SetHelpKeyword(this.m_dockingClientPanelTopologie, resources.GetString("m_dockingClientPanelTopologie.HelpKeyword"));
      this.m_HelpProvider.SetHelpNavigator(this.m_dockingClientPanelTopologie, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("m_dockingClientPanelTopologie.HelpNavigator"))));
      this.m_HelpProvider.SetHelpString(this.m_dockingClientPanelTopologie, resources.GetString("m_dockingClientPanelTopologie.HelpString"));
      this.m_dockingClientPanelTopologie.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_dockingClientPanelTopologie.ImeMode")));
      this.m_dockingClientPanelTopologie.Location = ((System.Drawing.Point)(resources.GetObject("m_dockingClientPanelTopologie.Location")));
      this.m_dockingClientPanelTopologie.Name = "m_dockingClientPanelTopologie";
      this.m_dockingClientPanelTopologie.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_dockingClientPanelTopologie.RightToLeft")));
      this.m_HelpProvider.SetShowHelp(this.m_dockingClientPanelTopologie, ((bool)(resources.GetObject("m_dockingClientPanelTopologie.ShowHelp"))));
      this.m_dockingClientPanelTopologie.Size = ((System.Drawing.Size)(resources.GetObject("m_dockingClientPanelTopologie.Size")));
      this.m_dockingClientPanelTopologie.SizeToFit = true;
      this.m_dockingClientPanelTopologie.TabIndex = ((int)(resources.GetObject("m_dockingClientPanelTopologie.TabIndex")));
      this.m_dockingClientPanelTopologie.Text = resources.GetString("m_dockingClientPanelTopologie.Text");
      this.m_dockingClientPanelTopologie.Visible = ((bool)(resources.GetObject("m_dockingClientPanelTopologie.Visible")));
      // 
      // m_labelAnlage
      // 
      this.m_labelAnlage.AccessibleDescription = resources.GetString("m_labelAnlage.AccessibleDescription");
      this.m_labelAnlage.AccessibleName = resources.GetString("m_labelAnlage.AccessibleName");
      this.m_labelAnlage.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_labelAnlage.Anchor")));
      this.m_labelAnlage.AutoSize = ((bool)(resources.GetObject("m_labelAnlage.AutoSize")));
      this.m_labelAnlage.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.m_labelAnlage.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_labelAnlage.Dock")));
      this.m_labelAnlage.Enabled = ((bool)(resources.GetObject("m_labelAnlage.Enabled")));
      this.m_labelAnlage.Font = ((System.Drawing.Font)(resources.GetObject("m_labelAnlage.Font")));
      this.m_HelpProvider.SetHelpKeyword(this.m_labelAnlage, resources.GetString("m_labelAnlage.HelpKeyword"));
      this.m_HelpProvider.SetHelpNavigator(this.m_labelAnlage, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("m_labelAnlage.HelpNavigator"))));
      this.m_HelpProvider.SetHelpString(this.m_labelAnlage, resources.GetString("m_labelAnlage.HelpString"));
      this.m_labelAnlage.Image = ((System.Drawing.Image)(resources.GetObject("m_labelAnlage.Image")));
      this.m_labelAnlage.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_labelAnlage.ImageAlign")));
      this.m_labelAnlage.ImageIndex = ((int)(resources.GetObject("m_labelAnlage.ImageIndex")));
      this.m_labelAnlage.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_labelAnlage.ImeMode")));
      this.m_labelAnlage.Location = ((System.Drawing.Point)(resources.GetObject("m_labelAnlage.Location")));
      this.m_labelAnlage.Name = "m_labelAnlage";
      this.m_labelAnlage.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_labelAnlage.RightToLeft")));
      this.m_HelpProvider.SetShowHelp(this.m_labelAnlage, ((bool)(resources.GetObject("m_labelAnlage.ShowHelp"))));
      this.m_labelAnlage.Size = ((System.Drawing.Size)(resources.GetObject("m_labelAnlage.Size")));
      this.m_labelAnlage.TabIndex = ((int)(resources.GetObject("m_labelAnlage.TabIndex")));
      this.m_labelAnlage.Text = resources.GetString("m_labelAnlage.Text");
      this.m_labelAnlage.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_labelAnlage.TextAlign")));
      this.m_labelAnlage.Visible = ((bool)(resources.GetObject("m_labelAnlage.Visible")));
      // 
      // m_treeViewAnlage
      // 
      this.m_treeViewAnlage.AccessibleDescription = resources.GetString("m_treeViewAnlage.AccessibleDescription");
      this.m_treeViewAnlage.AccessibleName = resources.GetString("m_treeViewAnlage.AccessibleName");
      this.m_treeViewAnlage.AllowDrop = true;
      this.m_treeViewAnlage.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_treeViewAnlage.Anchor")));
      this.m_treeViewAnlage.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_treeViewAnlage.BackgroundImage")));
      this.m_treeViewAnlage.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.m_treeViewAnlage.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_treeViewAnlage.Dock")));
      this.m_treeViewAnlage.Enabled = ((bool)(resources.GetObject("m_treeViewAnlage.Enabled")));
      this.m_treeViewAnlage.Font = ((System.Drawing.Font)(resources.GetObject("m_treeViewAnlage.Font")));
      this.m_HelpProvider.SetHelpKeyword(this.m_treeViewAnlage, resources.GetString("m_treeViewAnlage.HelpKeyword"));
      this.m_HelpProvider.SetHelpNavigator(this.m_treeViewAnlage, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("m_treeViewAnlage.HelpNavigator"))));
      this.m_HelpProvider.SetHelpString(this.m_treeViewAnlage, resources.GetString("m_treeViewAnlage.HelpString"));
      this.m_treeViewAnlage.HideSelection = false;
      this.m_treeViewAnlage.ImageIndex = ((int)(resources.GetObject("m_treeViewAnlage.ImageIndex")));
      this.m_treeViewAnlage.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_treeViewAnlage.ImeMode")));
      this.m_treeViewAnlage.Indent = ((int)(resources.GetObject("m_treeViewAnlage.Indent")));
      this.m_treeViewAnlage.ItemHeight = ((int)(resources.GetObject("m_treeViewAnlage.ItemHeight")));
      this.m_treeViewAnlage.LabelEdit = true;
      this.m_treeViewAnlage.Location = ((System.Drawing.Point)(resources.GetObject("m_treeViewAnlage.Location")));
      this.m_treeViewAnlage.Name = "m_treeViewAnlage";
      this.m_treeViewAnlage.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_treeViewAnlage.RightToLeft")));
      this.m_treeViewAnlage.SelectedImageIndex = ((int)(resources.GetObject("m_treeViewAnlage.SelectedImageIndex")));
      this.m_HelpProvider.SetShowHelp(this.m_treeViewAnlage, ((bool)(resources.GetObject("m_treeViewAnlage.ShowHelp"))));
      this.m_treeViewAnlage.Size = ((System.Drawing.Size)(resources.GetObject("m_treeViewAnlage.Size")));
      this.m_treeViewAnlage.TabIndex = ((int)(resources.GetObject("m_treeViewAnlage.TabIndex")));
      this.m_treeViewAnlage.Text = resources.GetString("m_treeViewAnlage.Text");
      this.m_treeViewAnlage.Visible = ((bool)(resources.GetObject("m_treeViewAnlage.Visible")));
      this.m_treeViewAnlage.MouseDown += new System.Windows.Forms.MouseEventHandler(this.On_treeViewAnlage_MouseDown);
      this.m_treeViewAnlage.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.On_treeViewAnlage_AfterSelect);
      this.m_treeViewAnlage.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.On_treeViewAnlage_AfterLabelEdit);
      this.m_treeViewAnlage.Leave += new System.EventHandler(this.m_treeViewAnlage_Leave);
      this.m_treeViewAnlage.BeforeCollapse += new System.Windows.Forms.TreeViewCancelEventHandler(this.On_treeViewAnlage_BeforeCollapse);
      this.m_treeViewAnlage.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.On_treeViewAnlage_BeforeExpand);
      this.m_treeViewAnlage.BeforeLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.On_beforLabelEdit);
      this.m_treeViewAnlage.Enter += new System.EventHandler(this.m_treeViewAnlage_Enter);
      // 
      // m_FrameManager
      // 
      this.m_FrameManager.AutoLoadToolBarPositions = false;
      this.m_FrameManager.AutoPersistCustomization = false;
      this.m_FrameManager.BarPositionInfo = ((System.IO.MemoryStream)(resources.GetObject("m_FrameManager.BarPositionInfo")));
      this.m_FrameManager.Categories.Add(resources.GetString("resource"));
      this.m_FrameManager.Categories.Add(resources.GetString("resource1"));
      this.m_FrameManager.Categories.Add(resources.GetString("resource2"));
      this.m_FrameManager.CurrentBaseFormType = "System.Windows.Forms.Form";
      this.m_FrameManager.EnableCustomizing = ((bool)(resources.GetObject("m_FrameManager.EnableCustomizing")));
      this.m_FrameManager.ExpandPartialMenusAfterDelay = ((bool)(resources.GetObject("m_FrameManager.ExpandPartialMenusAfterDelay")));
      this.m_FrameManager.Form = this;
      this.m_FrameManager.FormName = resources.GetString("m_FrameManager.FormName");
      this.m_FrameManager.ImageList = null;
      this.m_FrameManager.Items.AddRange(new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem[] {
                                                                                               this.m_barItem_Cut,
                                                                                               this.m_barItem_Copy,
                                                                                               this.m_BarItem_View_Eigenschaftenfenster,
                                                                                               this.m_barItem_Paste,
                                                                                               this.m_barItem_Delete,
                                                                                               this.m_barItem_Insert_VoltageLevel,
                                                                                               this.m_barItem_Insert_Bay,
                                                                                               this.m_barItem_Insert_ConductingEquipment,
                                                                                               this.m_barItem_Insert_SubEquipment,
                                                                                               this.m_barItem_Insert_LNode,
                                                                                               this.m_barItem_Insert_Terminal,
                                                                                               this.m_barItem_Insert_ConnectivityNode,
                                                                                               this.m_barItem_Insert_PowerTransformer,
                                                                                               this.m_barItem_Insert_TapChanger,
                                                                                               this.m_barItem_Insert_TransformerWinding,
                                                                                               this.m_barItem_Insert_Function,
                                                                                               this.m_barItem_Insert_SubFunction,
                                                                                               this.m_barItem_Insert_GeneralEquipment});
      this.m_FrameManager.LargeIcons = ((bool)(resources.GetObject("m_FrameManager.LargeIcons")));
      this.m_FrameManager.LargeImageList = null;
      this.m_FrameManager.PartialMenusResetDelay = ((int)(resources.GetObject("m_FrameManager.PartialMenusResetDelay")));
      this.m_FrameManager.ResetCustomization = false;
      this.m_FrameManager.ShowItemsInCustomizationDialog = ((bool)(resources.GetObject("m_FrameManager.ShowItemsInCustomizationDialog")));
      this.m_FrameManager.UsePartialMenus = ((bool)(resources.GetObject("m_FrameManager.UsePartialMenus")));
      // 
      // m_barItem_Cut
      // 
      this.m_barItem_Cut.CategoryIndex = 1;
      this.m_barItem_Cut.Enabled = ((bool)(resources.GetObject("m_barItem_Cut.Enabled")));
      this.m_barItem_Cut.ID = "MenuBearbeitenAusschneiden";
      this.m_barItem_Cut.ImageIndex = ((int)(resources.GetObject("m_barItem_Cut.ImageIndex")));
      this.m_barItem_Cut.IsRecentlyUsedItem = ((bool)(resources.GetObject("m_barItem_Cut.IsRecentlyUsedItem")));
      this.m_barItem_Cut.PaintStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.PaintStyle)(resources.GetObject("m_barItem_Cut.PaintStyle")));
      this.m_barItem_Cut.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("m_barItem_Cut.Shortcut")));
      this.m_barItem_Cut.ShortcutText = resources.GetString("m_barItem_Cut.ShortcutText");
      this.m_barItem_Cut.Text = resources.GetString("m_barItem_Cut.Text");
      this.m_barItem_Cut.Tooltip = resources.GetString("m_barItem_Cut.Tooltip");
      this.m_barItem_Cut.Visible = ((bool)(resources.GetObject("m_barItem_Cut.Visible")));
      this.m_barItem_Cut.Click += new System.EventHandler(this.On_barItem_Cut_Click);
      // 
      // m_barItem_Copy
      // 
      this.m_barItem_Copy.CategoryIndex = 1;
      this.m_barItem_Copy.Enabled = ((bool)(resources.GetObject("m_barItem_Copy.Enabled")));
      this.m_barItem_Copy.ID = "MenuBearbeitenKopieren";
      this.m_barItem_Copy.ImageIndex = ((int)(resources.GetObject("m_barItem_Copy.ImageIndex")));
      this.m_barItem_Copy.IsRecentlyUsedItem = ((bool)(resources.GetObject("m_barItem_Copy.IsRecentlyUsedItem")));
      this.m_barItem_Copy.PaintStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.PaintStyle)(resources.GetObject("m_barItem_Copy.PaintStyle")));
      this.m_barItem_Copy.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("m_barItem_Copy.Shortcut")));
      this.m_barItem_Copy.ShortcutText = resources.GetString("m_barItem_Copy.ShortcutText");
      this.m_barItem_Copy.Text = resources.GetString("m_barItem_Copy.Text");
      this.m_barItem_Copy.Tooltip = resources.GetString("m_barItem_Copy.Tooltip");
      this.m_barItem_Copy.Visible = ((bool)(resources.GetObject("m_barItem_Copy.Visible")));
      this.m_barItem_Copy.Click += new System.EventHandler(this.On_barItem_Copy_Click);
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
      // m_barItem_Paste
      // 
      this.m_barItem_Paste.CategoryIndex = 1;
      this.m_barItem_Paste.Enabled = ((bool)(resources.GetObject("m_barItem_Paste.Enabled")));
      this.m_barItem_Paste.ID = "MenuBearbeitenEinfuegen";
      this.m_barItem_Paste.ImageIndex = ((int)(resources.GetObject("m_barItem_Paste.ImageIndex")));
      this.m_barItem_Paste.IsRecentlyUsedItem = ((bool)(resources.GetObject("m_barItem_Paste.IsRecentlyUsedItem")));
      this.m_barItem_Paste.PaintStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.PaintStyle)(resources.GetObject("m_barItem_Paste.PaintStyle")));
      this.m_barItem_Paste.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("m_barItem_Paste.Shortcut")));
      this.m_barItem_Paste.ShortcutText = resources.GetString("m_barItem_Paste.ShortcutText");
      this.m_barItem_Paste.Text = resources.GetString("m_barItem_Paste.Text");
      this.m_barItem_Paste.Tooltip = resources.GetString("m_barItem_Paste.Tooltip");
      this.m_barItem_Paste.Visible = ((bool)(resources.GetObject("m_barItem_Paste.Visible")));
      this.m_barItem_Paste.Click += new System.EventHandler(this.On_barItem_Paste_Click);
      // 
      // m_barItem_Delete
      // 
      this.m_barItem_Delete.CategoryIndex = 1;
      this.m_barItem_Delete.Enabled = ((bool)(resources.GetObject("m_barItem_Delete.Enabled")));
      this.m_barItem_Delete.ID = "MenuBearbeitenLoeschen";
      this.m_barItem_Delete.ImageIndex = ((int)(resources.GetObject("m_barItem_Delete.ImageIndex")));
      this.m_barItem_Delete.IsRecentlyUsedItem = ((bool)(resources.GetObject("m_barItem_Delete.IsRecentlyUsedItem")));
      this.m_barItem_Delete.PaintStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.PaintStyle)(resources.GetObject("m_barItem_Delete.PaintStyle")));
      this.m_barItem_Delete.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("m_barItem_Delete.Shortcut")));
      this.m_barItem_Delete.ShortcutText = resources.GetString("m_barItem_Delete.ShortcutText");
      this.m_barItem_Delete.Text = resources.GetString("m_barItem_Delete.Text");
      this.m_barItem_Delete.Tooltip = resources.GetString("m_barItem_Delete.Tooltip");
      this.m_barItem_Delete.Visible = ((bool)(resources.GetObject("m_barItem_Delete.Visible")));
      // 
      // m_barItem_Insert_VoltageLevel
      // 
      this.m_barItem_Insert_VoltageLevel.CategoryIndex = 2;
      this.m_barItem_Insert_VoltageLevel.Enabled = ((bool)(resources.GetObject("m_barItem_Insert_VoltageLevel.Enabled")));
      this.m_barItem_Insert_VoltageLevel.ID = "MenuEinfuegenVoltageLevel";
      this.m_barItem_Insert_VoltageLevel.ImageIndex = ((int)(resources.GetObject("m_barItem_Insert_VoltageLevel.ImageIndex")));
      this.m_barItem_Insert_VoltageLevel.IsRecentlyUsedItem = ((bool)(resources.GetObject("m_barItem_Insert_VoltageLevel.IsRecentlyUsedItem")));
      this.m_barItem_Insert_VoltageLevel.PaintStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.PaintStyle)(resources.GetObject("m_barItem_Insert_VoltageLevel.PaintStyle")));
      this.m_barItem_Insert_VoltageLevel.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("m_barItem_Insert_VoltageLevel.Shortcut")));
      this.m_barItem_Insert_VoltageLevel.ShortcutText = resources.GetString("m_barItem_Insert_VoltageLevel.ShortcutText");
      this.m_barItem_Insert_VoltageLevel.Text = resources.GetString("m_barItem_Insert_VoltageLevel.Text");
      this.m_barItem_Insert_VoltageLevel.Tooltip = resources.GetString("m_barItem_Insert_VoltageLevel.Tooltip");
      this.m_barItem_Insert_VoltageLevel.Visible = ((bool)(resources.GetObject("m_barItem_Insert_VoltageLevel.Visible")));
      this.m_barItem_Insert_VoltageLevel.Click += new System.EventHandler(this.m_barItem_Insert_VoltageLevel_Click);
      // 
      // m_barItem_Insert_Bay
      // 
      this.m_barItem_Insert_Bay.CategoryIndex = 2;
      this.m_barItem_Insert_Bay.Enabled = ((bool)(resources.GetObject("m_barItem_Insert_Bay.Enabled")));
      this.m_barItem_Insert_Bay.ID = "MenuEinfuegenBay";
      this.m_barItem_Insert_Bay.ImageIndex = ((int)(resources.GetObject("m_barItem_Insert_Bay.ImageIndex")));
      this.m_barItem_Insert_Bay.IsRecentlyUsedItem = ((bool)(resources.GetObject("m_barItem_Insert_Bay.IsRecentlyUsedItem")));
      this.m_barItem_Insert_Bay.PaintStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.PaintStyle)(resources.GetObject("m_barItem_Insert_Bay.PaintStyle")));
      this.m_barItem_Insert_Bay.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("m_barItem_Insert_Bay.Shortcut")));
      this.m_barItem_Insert_Bay.ShortcutText = resources.GetString("m_barItem_Insert_Bay.ShortcutText");
      this.m_barItem_Insert_Bay.Text = resources.GetString("m_barItem_Insert_Bay.Text");
      this.m_barItem_Insert_Bay.Tooltip = resources.GetString("m_barItem_Insert_Bay.Tooltip");
      this.m_barItem_Insert_Bay.Visible = ((bool)(resources.GetObject("m_barItem_Insert_Bay.Visible")));
      this.m_barItem_Insert_Bay.Click += new System.EventHandler(this.m_barItem_Insert_Bay_Click);
      // 
      // m_barItem_Insert_ConductingEquipment
      // 
      this.m_barItem_Insert_ConductingEquipment.CategoryIndex = 2;
      this.m_barItem_Insert_ConductingEquipment.Enabled = ((bool)(resources.GetObject("m_barItem_Insert_ConductingEquipment.Enabled")));
      this.m_barItem_Insert_ConductingEquipment.ID = "MenuEinfuegenConductingEquipment";
      this.m_barItem_Insert_ConductingEquipment.ImageIndex = ((int)(resources.GetObject("m_barItem_Insert_ConductingEquipment.ImageIndex")));
      this.m_barItem_Insert_ConductingEquipment.IsRecentlyUsedItem = ((bool)(resources.GetObject("m_barItem_Insert_ConductingEquipment.IsRecentlyUsedItem")));
      this.m_barItem_Insert_ConductingEquipment.PaintStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.PaintStyle)(resources.GetObject("m_barItem_Insert_ConductingEquipment.PaintStyle")));
      this.m_barItem_Insert_ConductingEquipment.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("m_barItem_Insert_ConductingEquipment.Shortcut")));
      this.m_barItem_Insert_ConductingEquipment.ShortcutText = resources.GetString("m_barItem_Insert_ConductingEquipment.ShortcutText");
      this.m_barItem_Insert_ConductingEquipment.Text = resources.GetString("m_barItem_Insert_ConductingEquipment.Text");
      this.m_barItem_Insert_ConductingEquipment.Tooltip = resources.GetString("m_barItem_Insert_ConductingEquipment.Tooltip");
      this.m_barItem_Insert_ConductingEquipment.Visible = ((bool)(resources.GetObject("m_barItem_Insert_ConductingEquipment.Visible")));
      this.m_barItem_Insert_ConductingEquipment.Click += new System.EventHandler(this.m_barItem_Insert_ConductingEquipment_Click);
      // 
      // m_barItem_Insert_SubEquipment
      // 
      this.m_barItem_Insert_SubEquipment.CategoryIndex = 2;
      this.m_barItem_Insert_SubEquipment.Enabled = ((bool)(resources.GetObject("m_barItem_Insert_SubEquipment.Enabled")));
      this.m_barItem_Insert_SubEquipment.ID = "MenuEinfuegenSubEquipment";
      this.m_barItem_Insert_SubEquipment.ImageIndex = ((int)(resources.GetObject("m_barItem_Insert_SubEquipment.ImageIndex")));
      this.m_barItem_Insert_SubEquipment.IsRecentlyUsedItem = ((bool)(resources.GetObject("m_barItem_Insert_SubEquipment.IsRecentlyUsedItem")));
      this.m_barItem_Insert_SubEquipment.PaintStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.PaintStyle)(resources.GetObject("m_barItem_Insert_SubEquipment.PaintStyle")));
      this.m_barItem_Insert_SubEquipment.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("m_barItem_Insert_SubEquipment.Shortcut")));
      this.m_barItem_Insert_SubEquipment.ShortcutText = resources.GetString("m_barItem_Insert_SubEquipment.ShortcutText");
      this.m_barItem_Insert_SubEquipment.Text = resources.GetString("m_barItem_Insert_SubEquipment.Text");
      this.m_barItem_Insert_SubEquipment.Tooltip = resources.GetString("m_barItem_Insert_SubEquipment.Tooltip");
      this.m_barItem_Insert_SubEquipment.Visible = ((bool)(resources.GetObject("m_barItem_Insert_SubEquipment.Visible")));
      this.m_barItem_Insert_SubEquipment.Click += new System.EventHandler(this.m_barItem_Insert_SubEquipment_Click);
      // 
      // m_barItem_Insert_LNode
      // 
      this.m_barItem_Insert_LNode.CategoryIndex = 2;
      this.m_barItem_Insert_LNode.Enabled = ((bool)(resources.GetObject("m_barItem_Insert_LNode.Enabled")));
      this.m_barItem_Insert_LNode.ID = "MenuEinfuegenLNode";
      this.m_barItem_Insert_LNode.ImageIndex = ((int)(resources.GetObject("m_barItem_Insert_LNode.ImageIndex")));
      this.m_barItem_Insert_LNode.IsRecentlyUsedItem = ((bool)(resources.GetObject("m_barItem_Insert_LNode.IsRecentlyUsedItem")));
      this.m_barItem_Insert_LNode.PaintStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.PaintStyle)(resources.GetObject("m_barItem_Insert_LNode.PaintStyle")));
      this.m_barItem_Insert_LNode.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("m_barItem_Insert_LNode.Shortcut")));
      this.m_barItem_Insert_LNode.ShortcutText = resources.GetString("m_barItem_Insert_LNode.ShortcutText");
      this.m_barItem_Insert_LNode.Text = resources.GetString("m_barItem_Insert_LNode.Text");
      this.m_barItem_Insert_LNode.Tooltip = resources.GetString("m_barItem_Insert_LNode.Tooltip");
      this.m_barItem_Insert_LNode.Visible = ((bool)(resources.GetObject("m_barItem_Insert_LNode.Visible")));
      this.m_barItem_Insert_LNode.Click += new System.EventHandler(this.m_barItem_Insert_LNode_Click);
      // 
      // m_barItem_Insert_Terminal
      // 
      this.m_barItem_Insert_Terminal.CategoryIndex = 2;
      this.m_barItem_Insert_Terminal.Enabled = ((bool)(resources.GetObject("m_barItem_Insert_Terminal.Enabled")));
      this.m_barItem_Insert_Terminal.ID = "MenuEinfuegenTerminal";
      this.m_barItem_Insert_Terminal.ImageIndex = ((int)(resources.GetObject("m_barItem_Insert_Terminal.ImageIndex")));
      this.m_barItem_Insert_Terminal.IsRecentlyUsedItem = ((bool)(resources.GetObject("m_barItem_Insert_Terminal.IsRecentlyUsedItem")));
      this.m_barItem_Insert_Terminal.PaintStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.PaintStyle)(resources.GetObject("m_barItem_Insert_Terminal.PaintStyle")));
      this.m_barItem_Insert_Terminal.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("m_barItem_Insert_Terminal.Shortcut")));
      this.m_barItem_Insert_Terminal.ShortcutText = resources.GetString("m_barItem_Insert_Terminal.ShortcutText");
      this.m_barItem_Insert_Terminal.Text = resources.GetString("m_barItem_Insert_Terminal.Text");
      this.m_barItem_Insert_Terminal.Tooltip = resources.GetString("m_barItem_Insert_Terminal.Tooltip");
      this.m_barItem_Insert_Terminal.Visible = ((bool)(resources.GetObject("m_barItem_Insert_Terminal.Visible")));
      this.m_barItem_Insert_Terminal.Click += new System.EventHandler(this.m_barItem_Insert_Terminal_Click);
      // 
      // m_barItem_Insert_ConnectivityNode
      // 
      this.m_barItem_Insert_ConnectivityNode.CategoryIndex = 2;
      this.m_barItem_Insert_ConnectivityNode.Enabled = ((bool)(resources.GetObject("m_barItem_Insert_ConnectivityNode.Enabled")));
      this.m_barItem_Insert_ConnectivityNode.ID = "MenuEinfuegenConnectivityNode";
      this.m_barItem_Insert_ConnectivityNode.ImageIndex = ((int)(resources.GetObject("m_barItem_Insert_ConnectivityNode.ImageIndex")));
      this.m_barItem_Insert_ConnectivityNode.IsRecentlyUsedItem = ((bool)(resources.GetObject("m_barItem_Insert_ConnectivityNode.IsRecentlyUsedItem")));
      this.m_barItem_Insert_ConnectivityNode.PaintStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.PaintStyle)(resources.GetObject("m_barItem_Insert_ConnectivityNode.PaintStyle")));
      this.m_barItem_Insert_ConnectivityNode.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("m_barItem_Insert_ConnectivityNode.Shortcut")));
      this.m_barItem_Insert_ConnectivityNode.ShortcutText = resources.GetString("m_barItem_Insert_ConnectivityNode.ShortcutText");
      this.m_barItem_Insert_ConnectivityNode.Text = resources.GetString("m_barItem_Insert_ConnectivityNode.Text");
      this.m_barItem_Insert_ConnectivityNode.Tooltip = resources.GetString("m_barItem_Insert_ConnectivityNode.Tooltip");
      this.m_barItem_Insert_ConnectivityNode.Visible = ((bool)(resources.GetObject("m_barItem_Insert_ConnectivityNode.Visible")));
      this.m_barItem_Insert_ConnectivityNode.Click += new System.EventHandler(this.m_barItem_Insert_ConnnectivityNode_Click);
      // 
      // m_barItem_Insert_PowerTransformer
      // 
      this.m_barItem_Insert_PowerTransformer.CategoryIndex = 2;
      this.m_barItem_Insert_PowerTransformer.Enabled = ((bool)(resources.GetObject("m_barItem_Insert_PowerTransformer.Enabled")));
      this.m_barItem_Insert_PowerTransformer.ID = "MenuEinfuegenPowerTransformer";
      this.m_barItem_Insert_PowerTransformer.ImageIndex = ((int)(resources.GetObject("m_barItem_Insert_PowerTransformer.ImageIndex")));
      this.m_barItem_Insert_PowerTransformer.IsRecentlyUsedItem = ((bool)(resources.GetObject("m_barItem_Insert_PowerTransformer.IsRecentlyUsedItem")));
      this.m_barItem_Insert_PowerTransformer.PaintStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.PaintStyle)(resources.GetObject("m_barItem_Insert_PowerTransformer.PaintStyle")));
      this.m_barItem_Insert_PowerTransformer.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("m_barItem_Insert_PowerTransformer.Shortcut")));
      this.m_barItem_Insert_PowerTransformer.ShortcutText = resources.GetString("m_barItem_Insert_PowerTransformer.ShortcutText");
      this.m_barItem_Insert_PowerTransformer.Text = resources.GetString("m_barItem_Insert_PowerTransformer.Text");
      this.m_barItem_Insert_PowerTransformer.Tooltip = resources.GetString("m_barItem_Insert_PowerTransformer.Tooltip");
      this.m_barItem_Insert_PowerTransformer.Visible = ((bool)(resources.GetObject("m_barItem_Insert_PowerTransformer.Visible")));
      this.m_barItem_Insert_PowerTransformer.Click += new System.EventHandler(this.m_barItem_Insert_PowerTransformer_Click);
      // 
      // m_barItem_Insert_TapChanger
      // 
      this.m_barItem_Insert_TapChanger.CategoryIndex = 2;
      this.m_barItem_Insert_TapChanger.Enabled = ((bool)(resources.GetObject("m_barItem_Insert_TapChanger.Enabled")));
      this.m_barItem_Insert_TapChanger.ID = "MenuEinfuegenTapChanger";
      this.m_barItem_Insert_TapChanger.ImageIndex = ((int)(resources.GetObject("m_barItem_Insert_TapChanger.ImageIndex")));
      this.m_barItem_Insert_TapChanger.IsRecentlyUsedItem = ((bool)(resources.GetObject("m_barItem_Insert_TapChanger.IsRecentlyUsedItem")));
      this.m_barItem_Insert_TapChanger.PaintStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.PaintStyle)(resources.GetObject("m_barItem_Insert_TapChanger.PaintStyle")));
      this.m_barItem_Insert_TapChanger.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("m_barItem_Insert_TapChanger.Shortcut")));
      this.m_barItem_Insert_TapChanger.ShortcutText = resources.GetString("m_barItem_Insert_TapChanger.ShortcutText");
      this.m_barItem_Insert_TapChanger.Text = resources.GetString("m_barItem_Insert_TapChanger.Text");
      this.m_barItem_Insert_TapChanger.Tooltip = resources.GetString("m_barItem_Insert_TapChanger.Tooltip");
      this.m_barItem_Insert_TapChanger.Visible = ((bool)(resources.GetObject("m_barItem_Insert_TapChanger.Visible")));
      this.m_barItem_Insert_TapChanger.Click += new System.EventHandler(this.m_barItem_Insert_TapChanger_Click);
      // 
      // m_barItem_Insert_TransformerWinding
      // 
      this.m_barItem_Insert_TransformerWinding.CategoryIndex = 2;
      this.m_barItem_Insert_TransformerWinding.Enabled = ((bool)(resources.GetObject("m_barItem_Insert_TransformerWinding.Enabled")));
      this.m_barItem_Insert_TransformerWinding.ID = "MenuEinfuegenTransformerWinding";
      this.m_barItem_Insert_TransformerWinding.ImageIndex = ((int)(resources.GetObject("m_barItem_Insert_TransformerWinding.ImageIndex")));
      this.m_barItem_Insert_TransformerWinding.IsRecentlyUsedItem = ((bool)(resources.GetObject("m_barItem_Insert_TransformerWinding.IsRecentlyUsedItem")));
      this.m_barItem_Insert_TransformerWinding.PaintStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.PaintStyle)(resources.GetObject("m_barItem_Insert_TransformerWinding.PaintStyle")));
      this.m_barItem_Insert_TransformerWinding.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("m_barItem_Insert_TransformerWinding.Shortcut")));
      this.m_barItem_Insert_TransformerWinding.ShortcutText = resources.GetString("m_barItem_Insert_TransformerWinding.ShortcutText");
      this.m_barItem_Insert_TransformerWinding.Text = resources.GetString("m_barItem_Insert_TransformerWinding.Text");
      this.m_barItem_Insert_TransformerWinding.Tooltip = resources.GetString("m_barItem_Insert_TransformerWinding.Tooltip");
      this.m_barItem_Insert_TransformerWinding.Visible = ((bool)(resources.GetObject("m_barItem_Insert_TransformerWinding.Visible")));
      this.m_barItem_Insert_TransformerWinding.Click += new System.EventHandler(this.m_barItem_Insert_TransformerWinding_Click);
      // 
      // m_barItem_Insert_Function
      // 
      this.m_barItem_Insert_Function.CategoryIndex = 2;
      this.m_barItem_Insert_Function.Enabled = ((bool)(resources.GetObject("m_barItem_Insert_Function.Enabled")));
      this.m_barItem_Insert_Function.ID = "MenuEinfuegenFunction";
      this.m_barItem_Insert_Function.ImageIndex = ((int)(resources.GetObject("m_barItem_Insert_Function.ImageIndex")));
      this.m_barItem_Insert_Function.IsRecentlyUsedItem = ((bool)(resources.GetObject("m_barItem_Insert_Function.IsRecentlyUsedItem")));
      this.m_barItem_Insert_Function.PaintStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.PaintStyle)(resources.GetObject("m_barItem_Insert_Function.PaintStyle")));
      this.m_barItem_Insert_Function.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("m_barItem_Insert_Function.Shortcut")));
      this.m_barItem_Insert_Function.ShortcutText = resources.GetString("m_barItem_Insert_Function.ShortcutText");
      this.m_barItem_Insert_Function.Text = resources.GetString("m_barItem_Insert_Function.Text");
      this.m_barItem_Insert_Function.Tooltip = resources.GetString("m_barItem_Insert_Function.Tooltip");
      this.m_barItem_Insert_Function.Visible = ((bool)(resources.GetObject("m_barItem_Insert_Function.Visible")));
      this.m_barItem_Insert_Function.Click += new System.EventHandler(this.m_barItem_Insert_Function_Click);
      // 
      // m_barItem_Insert_SubFunction
      // 
      this.m_barItem_Insert_SubFunction.CategoryIndex = 2;
      this.m_barItem_Insert_SubFunction.Enabled = ((bool)(resources.GetObject("m_barItem_Insert_SubFunction.Enabled")));
      this.m_barItem_Insert_SubFunction.ID = "MenuEinfuegenSubFunction";
      this.m_barItem_Insert_SubFunction.ImageIndex = ((int)(resources.GetObject("m_barItem_Insert_SubFunction.ImageIndex")));
      this.m_barItem_Insert_SubFunction.IsRecentlyUsedItem = ((bool)(resources.GetObject("m_barItem_Insert_SubFunction.IsRecentlyUsedItem")));
      this.m_barItem_Insert_SubFunction.PaintStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.PaintStyle)(resources.GetObject("m_barItem_Insert_SubFunction.PaintStyle")));
      this.m_barItem_Insert_SubFunction.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("m_barItem_Insert_SubFunction.Shortcut")));
      this.m_barItem_Insert_SubFunction.ShortcutText = resources.GetString("m_barItem_Insert_SubFunction.ShortcutText");
      this.m_barItem_Insert_SubFunction.Text = resources.GetString("m_barItem_Insert_SubFunction.Text");
      this.m_barItem_Insert_SubFunction.Tooltip = resources.GetString("m_barItem_Insert_SubFunction.Tooltip");
      this.m_barItem_Insert_SubFunction.Visible = ((bool)(resources.GetObject("m_barItem_Insert_SubFunction.Visible")));
      this.m_barItem_Insert_SubFunction.Click += new System.EventHandler(this.m_barItem_Insert_SubFunction_Click);
      // 
      // m_barItem_Insert_GeneralEquipment
      // 
      this.m_barItem_Insert_GeneralEquipment.CategoryIndex = 2;
      this.m_barItem_Insert_GeneralEquipment.Enabled = ((bool)(resources.GetObject("m_barItem_Insert_GeneralEquipment.Enabled")));
      this.m_barItem_Insert_GeneralEquipment.ID = "MenuEinfuegenGeneralEquipment";
      this.m_barItem_Insert_GeneralEquipment.ImageIndex = ((int)(resources.GetObject("m_barItem_Insert_GeneralEquipment.ImageIndex")));
      this.m_barItem_Insert_GeneralEquipment.IsRecentlyUsedItem = ((bool)(resources.GetObject("m_barItem_Insert_GeneralEquipment.IsRecentlyUsedItem")));
      this.m_barItem_Insert_GeneralEquipment.PaintStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.PaintStyle)(resources.GetObject("m_barItem_Insert_GeneralEquipment.PaintStyle")));
      this.m_barItem_Insert_GeneralEquipment.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("m_barItem_Insert_GeneralEquipment.Shortcut")));
      this.m_barItem_Insert_GeneralEquipment.ShortcutText = resources.GetString("m_barItem_Insert_GeneralEquipment.ShortcutText");
      this.m_barItem_Insert_GeneralEquipment.Text = resources.GetString("m_barItem_Insert_GeneralEquipment.Text");
      this.m_barItem_Insert_GeneralEquipment.Tooltip = resources.GetString("m_barItem_Insert_GeneralEquipment.Tooltip");
      this.m_barItem_Insert_GeneralEquipment.Visible = ((bool)(resources.GetObject("m_barItem_Insert_GeneralEquipment.Visible")));
      this.m_barItem_Insert_GeneralEquipment.Click += new System.EventHandler(this.m_barItem_Insert_GeneralEquipment_Click);
      // 
      // m_HelpProvider
      // 
      this.m_HelpProvider.HelpNamespace = resources.GetString("m_HelpProvider.HelpNamespace");
      // 
      // Topologie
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
      this.Controls.Add(this.m_dockingClientPanelTopologie);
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
      this.Name = "Topologie";
      this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
      this.m_HelpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
      this.ShowInTaskbar = false;
      this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
      this.Text = resources.GetString("$this.Text");
      this.EnabledChanged += new System.EventHandler(this.Topologie_EnabledChanged);
      this.Load += new System.EventHandler(this.Topologie_Load);
      ((System.ComponentModel.ISupportInitialize)(this.m_dockingManagerTopologie)).EndInit();
      this.m_panelEigenschaften.ResumeLayout(false);
      this.m_dockingClientPanelTopologie.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.m_FrameManager)).EndInit();
      this.ResumeLayout(false);

    }

    #endregion

    #region Menu Merge Methods

    // Menu Merge
    Hashtable m_MenuTable = null;

    /// <summary>
    /// Returns the bar items of the named category as they were grouped in the constructor, in
    /// m_FrameManager.Items order. An unknown category name gives null, not an empty array.
    /// </summary>
    public object[] GetMenu(string p_menu)
    {
      if (!m_MenuTable.ContainsKey(p_menu))
      {
        return null;
      }
      ArrayList result = m_MenuTable[p_menu] as ArrayList;
      return result.ToArray(typeof(object)) as object[];
    }

    [CLSCompliant(false)]
    public Syncfusion.Windows.Forms.Tools.XPMenus.MainFrameBarManager GetMainFrameBarManager()
    {
      return m_FrameManager;
    }

    /// <summary>
    /// Names the items at which a new group starts in the host's "View", "Edit" or "Toolbar" menu.
    /// Any other menu name gives null.
    /// </summary>
    public object[] GetGroupBegins(string p_menu)
    {
      switch (p_menu)
      {
        case "View":
          return new object[] {
                                m_BarItem_View_Eigenschaftenfenster
                              };
        case "Edit":
          return new object[] {
                                m_barItem_Cut, 
                                m_barItem_Delete
                              };
        case "Toolbar":
          return new object[] {
                                m_barItem_Cut,
                                m_barItem_Insert_VoltageLevel
                              };
        default:
          break;
      }
      return null;
    }

    #endregion

    /// <summary>
    /// The result does not depend on menu. It is the subset of GetToolbarItems that is enabled at
    /// call time, so it reflects whatever On_treeViewAnlage_AfterSelect last set for the selected
    /// node, in toolbar order.
    /// </summary>
    public ArrayList GetContextMenu(string menu)
    {
      ArrayList toRet = new ArrayList();
      object[] toolbarItems = this.GetToolbarItems();
      if (toolbarItems != null && toolbarItems.Length > 0)
      {
        foreach (BarItem baritem in toolbarItems)
        {
          if (baritem.Enabled)
            toRet.Add(baritem);
        }
      }
      else
        return null;
      return toRet;
    }

    /// <summary>
    /// Picks one insert item to start a separator group, which splits the edit items from the
    /// insert items in the popup. It takes the first enabled insert item in this fixed chain. For a
    /// selected Bay, the enabled inserts are ConductingEquipment, LNode and ConnectivityNode;
    /// VoltageLevel and Bay fail, so the group starts at ConductingEquipment. If no insert item is
    /// enabled (for example on a Terminal), the list is empty rather than null.
    /// </summary>
    public ArrayList GetContextMenuGroups(string menu)
    {
      ArrayList toRet = new ArrayList();
      ArrayList menus = GetContextMenu(menu);
      if (menus == null || menus.Count <= 0)
        return null;
      if (menus.Contains(m_barItem_Insert_VoltageLevel))
        toRet.Add(m_barItem_Insert_VoltageLevel);
      else
        if (menus.Contains(m_barItem_Insert_Bay))
        toRet.Add(m_barItem_Insert_Bay);
      else
        if (menus.Contains(m_barItem_Insert_ConductingEquipment))
        toRet.Add(m_barItem_Insert_ConductingEquipment);
      else
        if (menus.Contains(m_barItem_Insert_SubEquipment))
        toRet.Add(m_barItem_Insert_SubEquipment);
      else
        if (menus.Contains(m_barItem_Insert_LNode))
        toRet.Add(m_barItem_Insert_LNode);
      else
        if (menus.Contains(m_barItem_Insert_ConnectivityNode))
        toRet.Add(m_barItem_Insert_ConnectivityNode);
      else
        if (menus.Contains(m_barItem_Insert_Terminal))
        toRet.Add(m_barItem_Insert_Terminal);
      else
        if (menus.Contains(m_barItem_Insert_Function))
        toRet.Add(m_barItem_Insert_Function);
      else
        if (menus.Contains(m_barItem_Insert_SubFunction))
        toRet.Add(m_barItem_Insert_SubFunction);
      else
        if (menus.Contains(m_barItem_Insert_GeneralEquipment))
        toRet.Add(m_barItem_Insert_GeneralEquipment);
      else
        if (menus.Contains(m_barItem_Insert_PowerTransformer))
        toRet.Add(m_barItem_Insert_PowerTransformer);
      else
        if (menus.Contains(m_barItem_Insert_TapChanger))
        toRet.Add(m_barItem_Insert_TapChanger);
      else
        if (menus.Contains(m_barItem_Insert_TransformerWinding))
        toRet.Add(m_barItem_Insert_TransformerWinding);
      return toRet;
    }

    /// <summary>
    /// On a right click, this selects the node under the cursor before building the menu. Setting
    /// SelectedNode fires AfterSelect, which updates the Enabled flags that GetContextMenu reads,
    /// so the two steps must stay in this order. Nodes with a null Tag and clicks on empty space
    /// show no menu.
    /// </summary>
    private void On_treeViewAnlage_MouseDown(object sender, MouseEventArgs e)
    {
      System.Windows.Forms.TreeView tv = sender as System.Windows.Forms.TreeView;
      if (e.Button == MouseButtons.Right)
      {
        TreeNode node = tv.GetNodeAt(e.X, e.Y);
        if (node != null)
        {
          tv.SelectedNode = node;
          if (node.Tag != null)
          {
            ArrayList menue = GetContextMenu(node.Tag.GetType().Name);
            if (menue != null)
            {
              if (menue.Count <= 0)
                return;
              Syncfusion.Windows.Forms.Tools.XPMenus.PopupMenu popUpMenu
                              = new Syncfusion.Windows.Forms.Tools.XPMenus.PopupMenu();
              Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem tool
                             = new Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem("Menu");
              tool.Items.AddRange(menue);
              menue = GetContextMenuGroups(node.Tag.GetType().Name);
              if (menue != null && menue.Count > 0)
              {
                foreach (BarItem item in menue)
                  tool.BeginGroupAt(item);
              }
              if (tool.Items.Count > 0)
              {
                popUpMenu.ParentBarItem = tool;
                popUpMenu.Show(tv, new Point(e.X, e.Y));
              }
            }
          }
        }
      }

    }

    /// <summary>
    /// A fixed list of 17 items. Its order sets the order of the popup built in
    /// On_treeViewAnlage_MouseDown.
    /// </summary>
    public object[] GetToolbarItems()
    {
      object[] tempItems;
      return tempItems = new object[] 
             {
               m_barItem_Cut,
               m_barItem_Copy,
               m_barItem_Paste,
               m_barItem_Delete,
               m_barItem_Insert_VoltageLevel,
               m_barItem_Insert_Bay,
               m_barItem_Insert_ConductingEquipment,
               m_barItem_Insert_SubEquipment,
               
               m_barItem_Insert_LNode,
               m_barItem_Insert_ConnectivityNode,
               m_barItem_Insert_Terminal,
               m_barItem_Insert_PowerTransformer,
               m_barItem_Insert_TransformerWinding,
               m_barItem_Insert_TapChanger,
               m_barItem_Insert_Function,
               m_barItem_Insert_SubFunction,
               m_barItem_Insert_GeneralEquipment
            };
    }

    /// <summary>
    /// The tree control is the only object offered for printing.
    /// </summary>
    public object[] GetObjectsToPrint()
    {
      return new object[] { m_treeViewAnlage };
    }

    /// <summary>
    /// Handles a change to an element's content. It finds the node whose Tag is the changed
    /// element, renames it with GetName, and selects it. Selecting fires AfterSelect, which
    /// rebuilds the grid wrapper. The grid is refreshed even when no node matched.
    /// </summary>
    private void On_SubstationDec_ItemChanged(SclContainer changedItem)
    {
      if (m_treeViewAnlage.Nodes.Count == 0)
        return;
      TreeNode node = m_treeViewAnlage.Nodes[0];
      node = GetAktualNode(node, changedItem);
      if (node != null)
      {
        node.Text = GetName(changedItem);
        m_treeViewAnlage.SelectedNode = node;
        if (changedItem.ClassId == SclClassIdNet.SclConnectivityNode)
          ChangeAllConNode(m_treeViewAnlage.Nodes[0]);
      }
      s_PropertyGrid.Refresh();
    }

    private void ChangeAllConNode(TreeNode node)
    {
      if (node == null)
        return;
      SclContainer dec = node.Tag as SclContainer;
      for (int i = 0; i < node.Nodes.Count; ++i)
        ChangeAllConNode(node.Nodes[i]);
    }


    /// <summary>
    /// Puts a class-specific wrapper around the element into the property grid and remembers the
    /// element for expert-mode changes. Only the Substation wrapper receives the expert flag. A
    /// class not listed here, such as SclPrivate, leaves the previous SelectedObject showing.
    /// </summary>
    private void CreateFas(SclContainer item, bool isExpertenModus)
    {
      // 25 => ConnectivityNode
      m_SelectedItem = item;
      switch (item.ClassId)
      {
        case SclClassIdNet.SclSubstation:
          m_propertyGridEigenschaften.SelectedObject = new TopFasSclSubStation(item, isExpertenModus);
          break;
        case SclClassIdNet.SclVoltageLevel:
          m_propertyGridEigenschaften.SelectedObject = new TopFasSclVoltageLevel(item);
          break;
        case SclClassIdNet.SclBay:
          m_propertyGridEigenschaften.SelectedObject = new TopFasSclBay(item);
          break;
        case SclClassIdNet.SclSubEquipment:
          m_propertyGridEigenschaften.SelectedObject = new TopFasSclSubEquipment(item);
          break;
        case SclClassIdNet.SclConductingEquipment:
          m_propertyGridEigenschaften.SelectedObject = new TopFasSclConductingEquipment(item);
          break;
        case SclClassIdNet.SclGeneralEquipment:
          m_propertyGridEigenschaften.SelectedObject = new TopFasSclGeneralEquipment(item);
          break;
        case SclClassIdNet.SclConnectivityNode:
          m_propertyGridEigenschaften.SelectedObject = new TopFasSclConnnectivityNode(item);
          break;
        case SclClassIdNet.SclTerminal:
          m_propertyGridEigenschaften.SelectedObject = new TopFasSclTerminal(item);
          break;
        case SclClassIdNet.SclLNode:
          m_propertyGridEigenschaften.SelectedObject = new TopFasSclLNode(item);
          break;
        case SclClassIdNet.SclFunction:
          m_propertyGridEigenschaften.SelectedObject = new TopFasSclFunction(item);
          break;
        case SclClassIdNet.SclPowerTransformer:
          m_propertyGridEigenschaften.SelectedObject = new TopFasSclPowerTransformer(item);
          break;
        case SclClassIdNet.SclTapChanger:
          m_propertyGridEigenschaften.SelectedObject = new TopFasSclTapChanger(item);
          break;
        case SclClassIdNet.SclSubFunction:
          m_propertyGridEigenschaften.SelectedObject = new TopFasSclSubFunction(item);
          break;
        case SclClassIdNet.SclTransformerWinding:
          m_propertyGridEigenschaften.SelectedObject = new TopFasSclTransformerWinding(item);
          break;
      }
    }

    /// <summary>
    /// Handles a change in an element's children. The node of the parent element loses all its
    /// child nodes, and they are rebuilt from the model, so any expand state inside that subtree is
    /// lost. Selection moves to the last rebuilt direct child, or to the parent node when the
    /// parent has no displayable children. For example, a bay with three displayable children ends
    /// with its third child node selected.
    /// </summary>
    private void On_SubstationDec_ChildCountChanged(ChildCountChangedEventArgs eargs)
    {
      if (m_treeViewAnlage.Nodes.Count == 0)
        return;
      TreeNode node = m_treeViewAnlage.Nodes[0];
      node = GetAktualNode(node, eargs.Parent as SclContainer);
      if (node == null)
        return;

      node.Nodes.Clear();
      TreeNode newnode = ErzeugeNode(node, eargs.Parent as SclContainer);
      node.Expand();
      if (newnode != null)
      {
        m_treeViewAnlage.SelectedNode = newnode;
      }
      else
        m_treeViewAnlage.SelectedNode = node;
    }

    /// <summary>
    /// Depth-first search in pre-order that compares Tag by reference and returns the first match
    /// or null. Its cost grows with the size of the tree, and it runs on every model change event.
    /// </summary>
    private TreeNode GetAktualNode(TreeNode node, SclContainer parent)
    {
      if (node.Tag == parent)
        return node;
      else
      {
        for (int i = 0; i < node.Nodes.Count; i++)
        {
          TreeNode foundnode = GetAktualNode(node.Nodes[i], parent);
          if (foundnode != null)
            return foundnode;
        }
      }
      return null;
    }


    /// <summary>
    /// Runs on every root change. The handlers are removed before they are added, so repeated
    /// reloads leave exactly one subscription. The handlers are attached only when a root exists.
    /// </summary>
    private void Reload(object sender, EventArgs e)
    {
      // Gespeicherte Eventhandler entfernen
      BasicTools.SclChildCountChanged -= new SclChildCountChangedHandler(On_SubstationDec_ChildCountChanged);
      BasicTools.SclItemChanged -= new SclItemChangedHandler(On_SubstationDec_ItemChanged);

      // Handler für Änderungen im SclRoot atachen
      if (SclFileManager.Instance.ScdRoot != null)
      {
        BasicTools.SclChildCountChanged += new SclChildCountChangedHandler(On_SubstationDec_ChildCountChanged);
        BasicTools.SclItemChanged += new SclItemChangedHandler(On_SubstationDec_ItemChanged);
      }

      // The whole tree is rebuilt eagerly from the substation found in the model; no children are
      // loaded when a node is expanded. With no substation, the tree stays empty.
      m_treeViewAnlage.Nodes.Clear();
      m_propertyGridEigenschaften.SelectedObject = null;
      SclSubstation substation = SclObjectFinder.GetSubstation();
      if (substation != null)
      {
        Scl scl = substation;
        int index = GetIconNummber((SclContainer)scl);
        TreeNode Baum = new TreeNode(GetName(scl), index, index);
        Baum.Tag = substation;
        ErzeugeNode(Baum, (SclContainer)scl);
        m_treeViewAnlage.Nodes.Add(Baum);
      }
      
      // After a reload nothing is selected, so every edit and insert item starts disabled. They
      // are enabled again by On_treeViewAnlage_AfterSelect.
      m_barItem_Paste.Enabled = false;
      m_barItem_Copy.Enabled = false;
      m_barItem_Cut.Enabled = false;
      m_barItem_Delete.Enabled = false;
      m_barItem_Insert_VoltageLevel.Enabled = false;
      m_barItem_Insert_Bay.Enabled = false;
      m_barItem_Insert_ConductingEquipment.Enabled = false;
      m_barItem_Insert_SubEquipment.Enabled = false;
      m_barItem_Insert_LNode.Enabled = false;
      m_barItem_Insert_ConnectivityNode.Enabled = false;
      m_barItem_Insert_Terminal.Enabled = false;
      m_barItem_Insert_PowerTransformer.Enabled = false;
      m_barItem_Insert_TransformerWinding.Enabled = false;
      m_barItem_Insert_TapChanger.Enabled = false;
      m_barItem_Insert_Function.Enabled = false;
      m_barItem_Insert_SubFunction.Enabled = false;
      m_barItem_Insert_GeneralEquipment.Enabled = false;
    }

    private void On_treeViewAnlage_BeforeExpand(object sender, TreeViewCancelEventArgs e)
    {

    }

    /// <summary>
    /// Recursively adds a node for each child of parent, skipping AnyContent, Text, Voltage and
    /// Private children. Every remaining child is cast to SclContainer, so such children must be
    /// containers or the cast throws. It returns the last direct child node created, or null if
    /// none was, which On_SubstationDec_ChildCountChanged uses to choose the selection.
    /// </summary>
    private TreeNode ErzeugeNode(TreeNode node, SclContainer parent)
    {
      TreeNode neu = null;

      foreach (Scl child in parent.Children)
      {
        if (!child.IsClass(SclClassIdNet.SclAnyContent) &&
            !child.IsClass(SclClassIdNet.SclText) &&
            !child.IsClass(SclClassIdNet.SclVoltage) &&
            !child.IsClass(SclClassIdNet.SclPrivate))
        {
          int index = GetIconNummber((SclContainer)child);
          string text = GetName(child);
          neu = new TreeNode(text, index, index);
          neu.Tag = child;
          ErzeugeNode(neu, (SclContainer)child);
          node.Nodes.Add(neu);
        }
      }
      return neu;
    }


    /// <summary>
    /// The display text is the characters between '[' and ']' in IdName. For example, "X[abc]"
    /// gives "abc", several bracket pairs are joined ("a[b]c[d]" gives "bd"), and a '[' with no
    /// closing bracket takes the rest of the string. LNode elements instead show iedName.ldInst.Id
    /// of their referenced LN, or a localized text when none is referenced. An empty result falls
    /// back to the full IdName.
    /// </summary>
    private string GetName(Scl child)
    {
      bool parse = false;
      string sIdName = child.IdName;
      string Name = string.Empty;
      for (int i = 0; i < sIdName.Length; i++)
      {
        if (sIdName[i] == ']') parse = false;
        if (parse) Name += sIdName[i];
        if (sIdName[i] == '[') parse = true;
      }
      if (child.IsClass(SclClassIdNet.SclLNode))
      {
        SclLNode rLNode = child as SclLNode;
        if (rLNode.RefLNBase != null)
          Name = rLNode.iedName + "." + rLNode.ldInst + "." + rLNode.RefLNBase.Id;
        else
          Name = MessageTable.GetText("LNodeSelection.NotSelected");
      }
      if (Name != null && Name.Length == 0)
        Name = sIdName;
      return Name;
    }


    /// <summary>
    /// Maps an element class to an index in m_SmallIconList, which the tree uses. Classes not
    /// listed share the index used for SclPrivate. The constructor's menu icons must use the same
    /// indices.
    /// </summary>
    private int GetIconNummber(SclContainer item)
    {
      switch (item.ClassId)
      {
        case SclClassIdNet.SclSubstation:
          return 31;
        case SclClassIdNet.SclVoltageLevel:
          return 18;
        case SclClassIdNet.SclBay:
          return 19;
        case SclClassIdNet.SclSubEquipment:
          return 21;
        case SclClassIdNet.SclConductingEquipment:
          return 20;
        case SclClassIdNet.SclConnectivityNode:
          return 22;
        case SclClassIdNet.SclTerminal:
          return 24;
        case SclClassIdNet.SclLNode:
          return 23;
        case SclClassIdNet.SclFunction:
          return 40;
        case SclClassIdNet.SclGeneralEquipment:
          return 40;
        case SclClassIdNet.SclTapChanger:
          return 40;
        case SclClassIdNet.SclPowerTransformer:
          return 40;
		case SclClassIdNet.SclSubFunction:
          return 40;
        case SclClassIdNet.SclTransformerWinding:
          return 40;
		case SclClassIdNet.SclPrivate:
          return 57;
      }
      return 57;
    }

    private void On_treeViewAnlage_BeforeCollapse(object sender, TreeViewCancelEventArgs e)
    {

    }

    /// <summary>
    /// The paste and drop rules: which source class may go under which target class. A Substation
    /// target accepts VoltageLevel or LNode, a VoltageLevel accepts Bay or LNode, a Bay accepts
    /// ConductingEquipment, ConnectivityNode or LNode, a ConductingEquipment accepts SubEquipment
    /// or LNode, and a ConnectivityNode or SubEquipment accepts LNode. Every other target refuses.
    /// </summary>
    private bool AllowInsertSclContainer(SclContainer src, SclContainer item)
    {
      bool checkFormEvents = false;

      if (src == null)
        return checkFormEvents;
      if (item == null)
        return checkFormEvents;

      // The IdStructArray values are not used. If reading them from either element throws, the
      // pair is refused.
      try
      {
        SclIdStructNet[] srcIdPath = src.IdStructArray;
        SclIdStructNet[] itemIdPath = item.IdStructArray;
      }
      catch
      {
        return checkFormEvents;
      }

      switch (item.ClassId)
      {
        case SclClassIdNet.SclSubstation:
          {
            if (src.ClassId == SclClassIdNet.SclVoltageLevel 
                || src.ClassId == SclClassIdNet.SclLNode
				)
            {
              checkFormEvents = true;
            }
          }
          break;
		  case SclClassIdNet.SclVoltageLevel:
          {
            if(src.ClassId == SclClassIdNet.SclBay 
               || src.ClassId == SclClassIdNet.SclLNode 
				)
            {
              checkFormEvents = true;
            }
          }
          break;
		  case SclClassIdNet.SclBay:
          {
            if(src.ClassId == SclClassIdNet.SclConductingEquipment
               || src.ClassId == SclClassIdNet.SclConnectivityNode
               || src.ClassId == SclClassIdNet.SclLNode
				)
            {
              checkFormEvents = true;
            }
          }
         break;
         case SclClassIdNet.SclConductingEquipment:
         {
           if(src.ClassId == SclClassIdNet.SclSubEquipment
              || src.ClassId == SclClassIdNet.SclLNode)
           {
             checkFormEvents = true;
           }
         }
         break;
         case SclClassIdNet.SclConnectivityNode:
         case SclClassIdNet.SclSubEquipment:
         {
           if(src.ClassId == SclClassIdNet.SclLNode)
           {
             checkFormEvents = true;
           }
         }
         break;
       }	 
      
      return checkFormEvents;
    }

    /// <summary>
    /// Resets every item to the default (edit items on, insert items and Paste off, renaming
    /// allowed) and then turns on what the selected element's class permits. Because of the reset
    /// first, no flag carries over from the previous selection.
    /// </summary>
    private void On_treeViewAnlage_AfterSelect(object sender, TreeViewEventArgs e)
    {
      m_barItem_Paste.Enabled = false;
      m_barItem_Copy.Enabled = true;
      m_barItem_Cut.Enabled = true;
      m_barItem_Delete.Enabled = true;
      m_barItem_Insert_VoltageLevel.Enabled = false;
      m_barItem_Insert_Bay.Enabled = false;
      m_barItem_Insert_ConductingEquipment.Enabled = false;
      m_barItem_Insert_SubEquipment.Enabled = false;
      m_barItem_Insert_LNode.Enabled = false;
      m_barItem_Insert_ConnectivityNode.Enabled = false;
      m_barItem_Insert_Terminal.Enabled = false;
      m_barItem_Insert_PowerTransformer.Enabled = false;
      m_barItem_Insert_TransformerWinding.Enabled = false;
      m_barItem_Insert_TapChanger.Enabled = false;
      m_barItem_Insert_Function.Enabled = false;
      m_barItem_Insert_SubFunction.Enabled = false;
      m_barItem_Insert_GeneralEquipment.Enabled = false;
      m_treeViewAnlage.LabelEdit = true;
	  
      if (e.Node == null)
        return;

      // A node without a container Tag uses its parent's element, so menus and the grid act on the
      // parent.
      SclContainer item = e.Node.Tag as SclContainer;
      if (item == null)
        item = e.Node.Parent.Tag as SclContainer;
      if (item == null)
        return;
      try
      {
        SclIdStructNet[] structName = item.IdStructArray;
      }
      catch
      {
        return;
      }
      bool formEvent = false;
      // At most one clipboard slot is set, so one rule check decides formEvent. For example, with
      // a Bay copied and a Function selected, AllowInsertSclContainer returns false and Paste
      // stays disabled.
      if (m_CutCointainer != null)
        formEvent = AllowInsertSclContainer(m_CutCointainer, item);
      if (m_CopyCointainer != null)
        formEvent = AllowInsertSclContainer(m_CopyCointainer, item);

      switch (item.ClassId)
      {
        // The root substation cannot be copied, cut, deleted or renamed. Terminal and LNode nodes
        // below also cannot be renamed.
        case SclClassIdNet.SclSubstation:
        {
          m_barItem_Paste.Enabled = formEvent;
          m_barItem_Insert_VoltageLevel.Enabled = true;
          m_barItem_Insert_LNode.Enabled = true;

          m_barItem_Insert_PowerTransformer.Enabled = true;
          m_barItem_Insert_Function.Enabled = true;
          m_barItem_Copy.Enabled = false;
          m_barItem_Cut.Enabled = false;
          m_barItem_Delete.Enabled = false;
          m_treeViewAnlage.LabelEdit = false;
        }
        break;
        case SclClassIdNet.SclVoltageLevel:
        {
          m_barItem_Paste.Enabled = formEvent;
          m_barItem_Insert_Bay.Enabled = true; 
          m_barItem_Insert_LNode.Enabled = true;
          
          m_barItem_Insert_PowerTransformer.Enabled = true;
        }
        break;
        case SclClassIdNet.SclBay:
        {
          m_barItem_Paste.Enabled = formEvent;
          m_barItem_Insert_ConductingEquipment.Enabled = true;
          m_barItem_Insert_LNode.Enabled = true;
          m_barItem_Insert_ConnectivityNode.Enabled = true;
        }
        break;
        case SclClassIdNet.SclSubEquipment:
        {
          m_barItem_Paste.Enabled = formEvent;
          m_barItem_Insert_LNode.Enabled = true;
        }
        break;
        case SclClassIdNet.SclConductingEquipment:
        {
          m_barItem_Paste.Enabled = formEvent;
          m_barItem_Insert_LNode.Enabled = true;
          m_barItem_Insert_SubEquipment.Enabled = true;
          
          m_barItem_Insert_Terminal.Enabled = true;
        }
        break;
        case SclClassIdNet.SclConnectivityNode:
        {
          m_barItem_Paste.Enabled = formEvent;
          m_barItem_Insert_LNode.Enabled = true;
        }
        break;
        case SclClassIdNet.SclTerminal:
        {
          m_treeViewAnlage.LabelEdit = false;
        }
        break;
        case SclClassIdNet.SclLNode:
        {
          m_treeViewAnlage.LabelEdit = false;
        }
        break;
        case SclClassIdNet.SclFunction:
        {
          m_barItem_Paste.Enabled = formEvent;
          m_barItem_Insert_GeneralEquipment.Enabled = true;
          m_barItem_Insert_LNode.Enabled = true;
          m_barItem_Insert_SubFunction.Enabled = true;
        }
        break;
        case SclClassIdNet.SclSubFunction:
        {
          m_barItem_Paste.Enabled = formEvent;
          m_barItem_Insert_GeneralEquipment.Enabled = true;
          m_barItem_Insert_LNode.Enabled = true;
        }
        break;
        case SclClassIdNet.SclPowerTransformer:
        {
          m_barItem_Paste.Enabled = formEvent;
          m_barItem_Insert_TransformerWinding.Enabled = true;
          m_barItem_Insert_LNode.Enabled = true;
        }
        break;
        case SclClassIdNet.SclTapChanger:
        {
          m_barItem_Paste.Enabled = formEvent;
          m_barItem_Insert_LNode.Enabled = true;
        }
        break;
        case SclClassIdNet.SclTransformerWinding:
        {
          m_barItem_Paste.Enabled = formEvent;
          m_barItem_Insert_LNode.Enabled = true;
          m_barItem_Insert_SubEquipment.Enabled = true;
          m_barItem_Insert_TapChanger.Enabled = true;
        }
        break;
      }
      // The expert flag is read again from the main frame on each selection.
      CreateFas(item, MainFrame.GetMe(this).IsExpertMode);
      setHelpKeyWordForProperties(item.ClassId);
    }

    private void m_dockingManagerTopologie_DockAllow(object sender, DockAllowEventArgs arg)
    {

    }

    /// <summary>
    /// While the tree has focus, the label looks like an active caption and the Delete item is
    /// wired to On_barItem_Delete_Click. Leave undoes both. The branch keys on the runtime type
    /// name, so only a plain TreeView sender reaches the subscription.
    /// </summary>
    private void m_treeViewAnlage_Enter(object sender, EventArgs e)
    {
      m_labelAnlage.BackColor = SystemColors.ActiveCaption;
      m_labelAnlage.ForeColor = SystemColors.ActiveCaptionText;

      switch (sender.GetType().Name)
      {
        case "TreeView":
          m_barItem_Delete.Click += new EventHandler(On_barItem_Delete_Click);
          break;
        default:
          m_barItem_Delete.Enabled = false;
          break;
      }
    }

    private void m_treeViewAnlage_Leave(object sender, EventArgs e)
    {
      m_labelAnlage.BackColor = SystemColors.Control;
      m_labelAnlage.ForeColor = SystemColors.ControlText;

      switch (sender.GetType().Name)
      {
        case "TreeView":
          m_barItem_Delete.Click -= new EventHandler(On_barItem_Delete_Click);
          break;
        default:
          m_barItem_Delete.Enabled = false;
          break;
      }
    }
    

    #region MenuClickEvents

    #region Menu2

    /// <summary>
    /// Toggles auto-hide for the panel stored in the item's Tag by the constructor. The check mark
    /// means the panel is pinned, not auto-hidden.
    /// </summary>
    private void OnViewSideBarHide_Click(object sender, EventArgs e)
    {
      Syncfusion.Windows.Forms.Tools.XPMenus.BarItem mi 
                 = sender as Syncfusion.Windows.Forms.Tools.XPMenus.BarItem;
      if (mi == null)
        return;

      Panel panel = mi.Tag as System.Windows.Forms.Panel;
      if (panel == null)
        return;
      
      m_dockingManagerTopologie.SetAutoHideMode(panel,!m_dockingManagerTopologie.GetAutoHideMode(panel));
      mi.Checked = !m_dockingManagerTopologie.GetAutoHideMode(panel);
    }

    /// <summary>
    /// The icon lists are taken only when the form sits in a Panel whose parent is a MainFrame.
    /// Otherwise bar items, tree and dock keep no image list. The expert-mode subscription is made
    /// either way.
    /// </summary>
    private void Topologie_Load(object sender, EventArgs e)
    {
			Panel p = this.Parent as Panel;
			if(p!=null && p.Parent is MainFrame)
			{
			  MainFrame mf = p.Parent as MainFrame;
        m_SmallIconList = mf.SmallIconList;
        m_LargeIconList = mf.LargeIconList;
        foreach (BarItem baritem in (ArrayList)m_FrameManager.Items)
        {
          baritem.ImageList = m_SmallIconList;
          baritem.LargeImageList = m_LargeIconList;
        }
        m_treeViewAnlage.ImageList = m_SmallIconList;
        m_dockingManagerTopologie.ImageList = m_SmallIconList;
        m_dockingManagerTopologie.SetDockIcon(m_panelEigenschaften, 45);
			}
        MainFrame.GetMe(this).ExpertModeChanged += new EventHandler(On_MF_ExpertModeChanged);
    }

    /// <summary>
    /// Keeps the properties menu item in step with the form's Enabled state. When the form becomes
    /// enabled, it focuses the tree, which fires its Enter handler and so the delete wiring.
    /// </summary>
    private void Topologie_EnabledChanged(object sender, EventArgs e)
    {
      Topologie topologie = sender as Topologie;
      if(topologie == null)
		return;
      m_BarItem_View_Eigenschaftenfenster.Enabled = topologie.Enabled;
      m_labelAnlage.BackColor = SystemColors.Control;
      m_labelAnlage.ForeColor = SystemColors.ControlText;
      if(topologie.Enabled)
      {
        m_treeViewAnlage.Focus();
        this.ActiveControl = m_treeViewAnlage;
      }
    }

    /// <summary>
    /// Syncs the properties menu check mark when the dock manager changes the state of exactly one
    /// control. The panel's Tag holds the menu item set in the constructor; a panel without a Tag
    /// is ignored.
    /// </summary>
    private void OnDockingManager_DockStateChanged(object sender, Syncfusion.Windows.Forms.Tools.DockStateChangeEventArgs arg)
    {
      Syncfusion.Windows.Forms.Tools.DockingManager dm
                    = sender as Syncfusion.Windows.Forms.Tools.DockingManager;
      if (arg != null && arg.Controls != null && arg.Controls.Length == 1)
      {
        Panel panel = arg.Controls[0] as Panel;
        if (panel.Tag == null)
          return;
        Syncfusion.Windows.Forms.Tools.XPMenus.BarItem mi 
                                = panel.Tag as Syncfusion.Windows.Forms.Tools.XPMenus.BarItem;
        mi.Checked = !dm.GetAutoHideMode(panel);
      }
    }
    
    #endregion

    #endregion

    #region SessionMemory

    /// <summary>
    /// Packs this view's state into a memento. It stores nested tree-state tables keyed by node
    /// text under "TreeState", with a "SubStationTree" marker entry. It also stores the menu and
    /// dock layouts as streams and the properties check state, then queues the memento with the
    /// session manager.
    /// </summary>
    private void On_SessionManager_RequestProjectSessionData(object sender, EventArgs e)
    {
      SessionMemento session = new SessionMemento();
      session.Id = SessionMemoryId.Topologie;
      Hashtable topologieState = new Hashtable();
      Hashtable treeState = new Hashtable();
      treeState.Add("SubStationTree", "SubStationTree");
      SaveTreeState(m_treeViewAnlage.Nodes, ref treeState);
      topologieState.Add("TreeState", treeState);
	  
      MainFrameBarManagerDec mfbm = new MainFrameBarManagerDec(m_FrameManager);
      Stream menuBarState = mfbm.SaveToMemoryStream();
      topologieState.Add(SessionMemoryKeys.MenuState, menuBarState);
      topologieState.Add(SessionMemoryKeys.DockState, DockingManagerDec.SaveStateToStream(m_dockingManagerTopologie));
      topologieState.Add(SessionMemoryKeys.PropertiesVisible, m_BarItem_View_Eigenschaftenfenster.Checked);
      session.SerializableTag = topologieState;

      SessionManager.Instance.EnqueueProjectSessionMemento(session);
    }

    /// <summary>
    /// Applies a memento only when its Id is Topologie, and each piece only when present. The
    /// properties flag sets just the check mark; the panel's hide state comes from the dock layout
    /// restored first. Tree state is matched against the nodes that exist at this moment, so it
    /// does nothing on an empty tree.
    /// </summary>
    private void On_SessionManager_RestoreProjectSessionData(object sender, RestoreSessionDataEventArgs e)
    {
      if (e.SessionDataMemento.Id == SessionMemoryId.Topologie)
      {
        Hashtable topologieState = e.SessionDataMemento.SerializableTag as Hashtable;
        if (topologieState != null)
        {
          if (topologieState.ContainsKey(SessionMemoryKeys.DockState))
          {
            Stream dockState = topologieState[SessionMemoryKeys.DockState] as Stream;
            if (dockState != null)
            {
              DockingManagerDec.RestoreStateFromStream(m_dockingManagerTopologie, dockState);
            }
          }
          if (topologieState.ContainsKey(SessionMemoryKeys.MenuState))
          {
            Stream menuBarState = topologieState[SessionMemoryKeys.MenuState] as Stream;
            if (menuBarState != null)
            {
              MainFrameBarManagerDec mfbm = new MainFrameBarManagerDec(m_FrameManager);
              mfbm.RestoreFromMemoryStream(menuBarState);
            }
          }
          if (topologieState.ContainsKey(SessionMemoryKeys.PropertiesVisible))
          {
            m_BarItem_View_Eigenschaftenfenster.Checked = (bool)topologieState[SessionMemoryKeys.PropertiesVisible];
          }
          if (topologieState.ContainsKey("TreeState"))
          {
            Hashtable treeState = topologieState["TreeState"] as Hashtable;
            if (treeState.ContainsKey("SubStationTree"))
              LoadTreeState(m_treeViewAnlage.Nodes, ref treeState);
          }
        }
      }
    }

    /// <summary>
    /// Only remembers the element; nothing moves until paste runs MoveSclItem. Paste stays disabled
    /// until another node is selected and AfterSelect checks the rules.
    /// </summary>
    private void On_barItem_Cut_Click(object sender, EventArgs e)
    {
      TreeNode node = m_treeViewAnlage.SelectedNode;
      if (node == null)
        return;
      m_CutCointainer = node.Tag as SclContainer;
      m_CopyCointainer = null;
      this.m_barItem_Paste.Enabled = false;
 
    }

    /// <summary>
    /// Remembers the element to copy and drops any pending cut, since at most one slot may be set.
    /// </summary>
    private void On_barItem_Copy_Click(object sender, EventArgs e)
    {
      TreeNode node = m_treeViewAnlage.SelectedNode;
      if (node == null)
        return;
      m_CopyCointainer = node.Tag as SclContainer;
      m_CutCointainer = null;
      m_barItem_Paste.Enabled = false;
      
    }

    /// <summary>
    /// A copied element stays in its slot, so it can be pasted under several targets in turn. A cut
    /// element is cleared before the move command runs, so any selection change raised by the move
    /// re-evaluates Paste without it and a second paste cannot move it again.
    /// </summary>
    private void On_barItem_Paste_Click(object sender, EventArgs e)
    {
      TreeNode node = m_treeViewAnlage.SelectedNode;
      if (node == null)
        return;
      if (m_CopyCointainer != null)
      {
        PasteTopologyItem paste = new PasteTopologyItem();
        paste.Initialize(m_CopyCointainer, node.Tag as SclContainer);
        CommandManager.Instance.Execute(paste);
      }
      if (m_CutCointainer != null)
      {
        TreeNode rootnode = m_treeViewAnlage.Nodes[0];
        MoveSclItem move = new MoveSclItem();
        move.Initialize(m_CutCointainer, node.Tag as SclContainer);
        m_CutCointainer = null;
        CommandManager.Instance.Execute(move);
        rootnode.Expand();
      }
      node.Expand();
    }
    /// <summary>
    /// Clears both clipboard slots, whatever they refer to, so no later paste carries or targets
    /// the removed subtree. The selection moves to the parent before the remove command runs, so it
    /// does not sit on the node being removed; for the root the selection becomes null.
    /// </summary>
    private void On_barItem_Delete_Click(object sender, EventArgs e)
    {
      TreeNode node = m_treeViewAnlage.SelectedNode;
      if (node == null)
        return;

      m_CutCointainer = null;
      m_CopyCointainer = null;

      TreeNode parentnode = node.Parent;
      m_treeViewAnlage.SelectedNode = parentnode;
      RecursiveRemoveSclItem remove = new RecursiveRemoveSclItem();
      remove.Initialize(node.Tag as SclContainer);
      CommandManager.Instance.Execute(remove);
 
    }

    /// <summary>
    /// A voltage level is always inserted under the model's substation, whatever node is selected.
    /// </summary>
    private void m_barItem_Insert_VoltageLevel_Click(object sender, EventArgs e)
    {
      AddSclItem add = new AddSclItem();
      SclSubstation root = SclObjectFinder.GetSubstation();
      if (root != null)
      {
        add.Initialize(root, SclClassIdNet.SclVoltageLevel);
        CommandManager.Instance.Execute(add);
      }
    }
    /// <summary>
    /// These insert handlers use the selected node's element as the parent. They rely on the item
    /// being enabled only after AfterSelect has handled a real selection.
    /// </summary>
    private void m_barItem_Insert_Bay_Click(object sender, EventArgs e)
    {
      AddSclItem add = new AddSclItem();
      add.Initialize(m_treeViewAnlage.SelectedNode.Tag as SclContainer, SclClassIdNet.SclBay);
      CommandManager.Instance.Execute(add);
    }
    private void m_barItem_Insert_ConductingEquipment_Click(object sender, EventArgs e)
    {
      AddSclItem add = new AddSclItem();
      add.Initialize(m_treeViewAnlage.SelectedNode.Tag as SclContainer, SclClassIdNet.SclConductingEquipment);
      CommandManager.Instance.Execute(add);
    }
    private void m_barItem_Insert_SubEquipment_Click(object sender, EventArgs e)
    {
      AddSclItem add = new AddSclItem();
      add.Initialize(m_treeViewAnlage.SelectedNode.Tag as SclContainer, SclClassIdNet.SclSubEquipment);
      CommandManager.Instance.Execute(add);
    }
    /// <summary>
    /// Unlike its neighbours, the LNode insert does nothing when the selected node carries no
    /// container.
    /// </summary>
    private void m_barItem_Insert_LNode_Click(object sender, EventArgs e)
    {
      AddSclItem add = new AddSclItem();
      SclContainer cont = m_treeViewAnlage.SelectedNode.Tag as SclContainer;
      if (cont != null)
      {
        add.Initialize(cont, SclClassIdNet.SclLNode);
        CommandManager.Instance.Execute(add);
      }
    }
    private void m_barItem_Insert_ConnnectivityNode_Click(object sender, EventArgs e)
    {
      AddSclItem add = new AddSclItem();
      add.Initialize(m_treeViewAnlage.SelectedNode.Tag as SclContainer, SclClassIdNet.SclConnectivityNode);
      CommandManager.Instance.Execute(add);
    }
    private void m_barItem_Insert_Terminal_Click(object sender, EventArgs e)
    {
      AddSclItem add = new AddSclItem();
      add.Initialize(m_treeViewAnlage.SelectedNode.Tag as SclContainer, SclClassIdNet.SclTerminal);
      CommandManager.Instance.Execute(add);
    }
    private void m_barItem_Insert_TapChanger_Click(object sender, EventArgs e)
    {
      AddSclItem add = new AddSclItem();
      add.Initialize(m_treeViewAnlage.SelectedNode.Tag as SclContainer, SclClassIdNet.SclTapChanger);
      CommandManager.Instance.Execute(add);
    }
    private void m_barItem_Insert_PowerTransformer_Click(object sender, EventArgs e)
    {
      AddSclItem add = new AddSclItem();
      add.Initialize(m_treeViewAnlage.SelectedNode.Tag as SclContainer, SclClassIdNet.SclPowerTransformer);
      CommandManager.Instance.Execute(add);
    }
    private void m_barItem_Insert_TransformerWinding_Click(object sender, EventArgs e)
    {
      AddSclItem add = new AddSclItem();
      add.Initialize(m_treeViewAnlage.SelectedNode.Tag as SclContainer, SclClassIdNet.SclTransformerWinding);
      CommandManager.Instance.Execute(add);
    }
    private void m_barItem_Insert_Function_Click(object sender, EventArgs e)
    {
      AddSclItem add = new AddSclItem();
      add.Initialize(m_treeViewAnlage.SelectedNode.Tag as SclContainer, SclClassIdNet.SclFunction);
      CommandManager.Instance.Execute(add);
    }
    private void m_barItem_Insert_SubFunction_Click(object sender, EventArgs e)
    {
      AddSclItem add = new AddSclItem();
      add.Initialize(m_treeViewAnlage.SelectedNode.Tag as SclContainer, SclClassIdNet.SclSubFunction);
      CommandManager.Instance.Execute(add);
    }
    private void m_barItem_Insert_GeneralEquipment_Click(object sender, EventArgs e)
    {
      AddSclItem add = new AddSclItem();
      add.Initialize(m_treeViewAnlage.SelectedNode.Tag as SclContainer, SclClassIdNet.SclGeneralEquipment);
      CommandManager.Instance.Execute(add);
    }
    #region Session Memmory Functions
    /// <summary>
    /// Records each node under its text as a table holding a "selected" flag, with children
    /// recorded only for expanded nodes. A sibling whose text is already a key is skipped, so only
    /// the first of two same-named siblings is kept. For example, an expanded root "S1" with a
    /// selected, collapsed child "B1" gives "S1" mapped to {selected: false, "B1": {selected:
    /// true}}.
    /// </summary>
    private void SaveTreeState(TreeNodeCollection nodes, ref Hashtable list)
    {
      foreach(TreeNode node in nodes)
      {
        if (node.Text == null || node.Text.Length <= 0)
          continue;
        if (list.ContainsKey(node.Text))
          continue;

        Hashtable subNode = new Hashtable();
        list.Add(node.Text, subNode);
        if (node == m_treeViewAnlage.SelectedNode)
          subNode.Add("selected", true);
        else
          subNode.Add("selected", false);
        if (node.IsExpanded && node.Nodes.Count > 0)
          SaveTreeState(node.Nodes, ref subNode);
      }
    }
    /// <summary>
    /// Walks the current nodes in parallel with the saved tables, matching by text. A matched entry
    /// with a "selected" key selects the node if the flag is true, expands it, and recurses into
    /// its children. For a node with descendants but no usable entry, its parent is collapsed.
    /// </summary>
    private void LoadTreeState(TreeNodeCollection nodes, ref Hashtable list)
    {
      if (list == null)
        return;
      if (list.Count <= 0)
        return;
      foreach (TreeNode node in nodes)
      {
        if (node.Text == null  || node.Text.Length <= 0)
          continue;
        if (!list.ContainsKey(node.Text))
        {
          if (node.GetNodeCount(true) > 0 && node.Parent != null)
            node.Parent.Collapse();
          continue;
        }
        Hashtable subList = list[node.Text] as Hashtable;
        if (subList == null)
        {
          if (node.GetNodeCount(true) > 0 && node.Parent != null)
            node.Parent.Collapse();
          continue;
        }
        if (subList.ContainsKey("selected"))
        {
          bool select = Convert.ToBoolean(subList["selected"], System.Globalization.CultureInfo.InvariantCulture);
          if (select)
            m_treeViewAnlage.SelectedNode = node;
          node.Expand();
          LoadTreeState(node.Nodes, ref subList);
        }
      }
    }
    #endregion

    #endregion

    /// <summary>
    /// Re-attaches the delete handler that On_beforLabelEdit removed. A null Label means the edit
    /// was cancelled. The new name is written through the class wrapper's A_Name, and only for the
    /// five classes listed; other classes do not pass the label to the model.
    /// </summary>
    private void On_treeViewAnlage_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
    {
      m_barItem_Delete.Click += new EventHandler(On_barItem_Delete_Click);
      if (e.Label == null)
        return;
      SclContainer item = e.Node.Tag as SclContainer;

      switch (item.ClassId)
      {
        case SclClassIdNet.SclVoltageLevel:
          {
            TopFasSclVoltageLevel fas = new TopFasSclVoltageLevel(item);
            fas.A_Name = e.Label;
          }
          break;
        case SclClassIdNet.SclBay:
          {
            TopFasSclBay fas = new TopFasSclBay(item);
            fas.A_Name = e.Label;
          }
          break;
        case SclClassIdNet.SclConductingEquipment:
          {
            TopFasSclConductingEquipment fas = new TopFasSclConductingEquipment(item);
            fas.A_Name = e.Label;
          }
          break;
        case SclClassIdNet.SclSubEquipment:
          {
            TopFasSclSubEquipment fas = new TopFasSclSubEquipment(item);
            fas.A_Name = e.Label;
          }
          break;
        case SclClassIdNet.SclConnectivityNode:
          {
            TopFasSclConnnectivityNode fas = new TopFasSclConnnectivityNode(item);
            fas.A_Name = e.Label;
          }
          break;
      }
    }
    #region Drop&Drag
    /// <summary>
    /// Uses the same parent fallback as AfterSelect for a target node without a container Tag.
    /// Dropping onto empty space (a null target node) or dragging a node with a null Tag is
    /// refused.
    /// </summary>
    private bool AllowDropPaste(TreeNode nodeSrc, TreeNode nodeTarget)
    {
      bool formEvent = false;

      if (nodeSrc.Tag == null || nodeTarget == null)
        return formEvent;
      SclContainer src = nodeSrc.Tag as SclContainer;
      SclContainer target = nodeTarget.Tag as SclContainer;
      if (target == null)
        target = nodeTarget.Parent.Tag as SclContainer;
      if (target == null)
        return formEvent;
      
      formEvent = AllowInsertSclContainer(src, target);
      return formEvent;
    }
    /// <summary>
    /// Holding exactly Ctrl when the drag starts offers a move; any other modifier state, including
    /// Ctrl+Shift, offers a copy. The TreeNode itself is the drag data.
    /// </summary>
    private void m_treeViewAnlage_ItemDrag(object sender, ItemDragEventArgs e)
    {
      TreeNode itemnode = (TreeNode)e.Item;
      if (itemnode == null)
        return;
      if (System.Windows.Forms.Control.ModifierKeys == Keys.Control)
      {
        // Initiate dragging.
        this.DoDragDrop(e.Item, DragDropEffects.Move);
      }
      else
        this.DoDragDrop(e.Item, DragDropEffects.Copy);


    }

    /// <summary>
    /// Dropping onto the node's current parent is refused. Otherwise the paste rules decide.
    /// KeyState bit 8 is the Ctrl key, so holding Ctrl while hovering asks for Move and releasing
    /// it asks for Copy.
    /// </summary>
    private void m_treeViewAnlage_DragOver(object sender, DragEventArgs e)
    {
      DragDropEffects index = e.Effect;
      Point formP = m_treeViewAnlage.PointToClient(new Point(e.X, e.Y));
      TreeNode targetnode = m_treeViewAnlage.GetNodeAt(formP);

      TreeNode src = (TreeNode)e.Data.GetData(typeof(TreeNode));
      if (src == null)
        return;
      if (targetnode == src.Parent)
      {
        e.Effect = DragDropEffects.None;
        return;
      }

      if (AllowDropPaste(src, targetnode))
      {
        if ((e.KeyState & 8) == 8)
          e.Effect = DragDropEffects.Move;
        else
          e.Effect = DragDropEffects.Copy;
      }
      else
        e.Effect = DragDropEffects.None;
    }

    /// <summary>
    /// The drag effect chosen in DragOver decides between moving and copying.
    /// </summary>
    private void m_treeViewAnlage_DragDrop(object sender, DragEventArgs e)
    {
      if (e.Data.GetDataPresent(typeof(TreeNode)))
      {
        // Retrieve the client coordinates of the drop location.
        Point formP = m_treeViewAnlage.PointToClient(new Point(e.X, e.Y));

        // Retrieve the node at the drop location.
        TreeNode targetnode = m_treeViewAnlage.GetNodeAt(formP);

        // Retrieve the node that was dragged.
        TreeNode src = (TreeNode)e.Data.GetData(typeof(TreeNode));

        pasteByDrop(src,targetnode, (e.Effect == DragDropEffects.Move));
      }
    }

    /// <summary>
    /// Runs without checking the rules again. DragOver has already set Effect to None for refused
    /// targets, and no drop takes place then. Like the paste button, it expands the root after a
    /// move and the target afterwards.
    /// </summary>
    private void pasteByDrop(TreeNode srcNode, TreeNode node, bool isCut)
    {
      if (node == null)
        return;
      SclContainer sclsrc = srcNode.Tag as SclContainer;
      if (!isCut)
      {
        PasteTopologyItem paste = new PasteTopologyItem();
        paste.Initialize(sclsrc, node.Tag as SclContainer);
        CommandManager.Instance.Execute(paste);
      }
      if (isCut)
      {
        MoveSclItem move = new MoveSclItem();
        move.Initialize(sclsrc, node.Tag as SclContainer);
        CommandManager.Instance.Execute(move);
        TreeNode rootnode = m_treeViewAnlage.Nodes[0];
        rootnode.Expand();
      }
      node.Expand();
    }

    #endregion
    #region HelpProvider

    public void SetupHelpProvider(string helpNamespace)
    {
      m_HelpProvider.HelpNamespace = helpNamespace;
    }

    /// <summary>
    /// Switches F1 help on or off for the form and its four help-enabled controls together.
    /// </summary>
    public void EnableHelpProvider(bool onOff)
    {
      m_HelpProvider.SetShowHelp(this, onOff);
      m_HelpProvider.SetShowHelp(m_labelAnlage, onOff);
      m_HelpProvider.SetShowHelp(m_treeViewAnlage, onOff);
      m_HelpProvider.SetShowHelp(m_panelEigenschaften, onOff);
      m_HelpProvider.SetShowHelp(m_propertyGridEigenschaften, onOff);
    }

    private bool setHelpKeyWordForProperties(SclClassIdNet sclClassId)
    {
      bool addHelpKeyWordOK = false;
      string keyWorld = null;
      if (keyWorld != null)
      {
        addHelpKeyWordOK = true;
        HelpMapping.SetHtmlHelp(ref m_HelpProvider, m_panelEigenschaften, keyWorld);
        HelpMapping.SetHtmlHelp(ref m_HelpProvider, m_propertyGridEigenschaften, keyWorld);
      }
      return addHelpKeyWordOK;
    }
    #endregion

    private void On_Enter_Property(object sender, EventArgs e)
    {
      this.ActiveControl = m_propertyGridEigenschaften;
    }

    private void On_Leave_Property(object sender, EventArgs e)
    {

    }


    /// <summary>
    /// Detaches the delete handler for the time a label is being edited;
    /// On_treeViewAnlage_AfterLabelEdit attaches it again.
    /// </summary>
    private void On_beforLabelEdit(object sender, NodeLabelEditEventArgs e)
    {
      m_barItem_Delete.Click -= new EventHandler(On_barItem_Delete_Click);
    }

    /// <summary>
    /// Rebuilds the grid wrapper for the last shown element so it reflects the new mode. Only the
    /// Substation wrapper receives the expert flag.
    /// </summary>
    private void On_MF_ExpertModeChanged(object sender, EventArgs e)
    {
      if (m_SelectedItem != null)
      {
        CreateFas(m_SelectedItem, MainFrame.GetMe(this).IsExpertMode);
      }
    }    
  }
}
