namespace Siemens.Fenbelia.IEC61850Conf
{
	partial class Rangierung
	{
        private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Rangierung));
            Syncfusion.Windows.Forms.Grid.GridStyleInfo gridStyleInfo1 = new Syncfusion.Windows.Forms.Grid.GridStyleInfo();
            Syncfusion.Windows.Forms.Grid.GridStyleInfo gridStyleInfo2 = new Syncfusion.Windows.Forms.Grid.GridStyleInfo();
            this.m_DockingManager = new Syncfusion.Windows.Forms.Tools.DockingManager(this.components);
            this.m_Panel_TreeView = new System.Windows.Forms.Panel();
            this.m_StationExplorerGrid = new Syncfusion.Windows.Forms.Grid.GridControl();
            this.m_Panel_Properties = new System.Windows.Forms.Panel();
            this.m_PropertyGrid = new System.Windows.Forms.PropertyGrid();
            this.m_Panel_Source = new System.Windows.Forms.Panel();
            this.m_Panel_Source_Back = new System.Windows.Forms.Panel();
            this.m_GridControl_Source = new Syncfusion.Windows.Forms.Grid.GridControl();
            this.m_ToolBar_Source = new Syncfusion.Windows.Forms.Tools.XPMenus.XPToolBar();
            this.m_barItem_Source_Plazieren = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
            this.m_barItem_Source_ExpandTree = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
            this.m_barItem_Source_CollapseTree = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
            this.m_Panel_Target = new System.Windows.Forms.Panel();
            this.m_Panel_Target_Back = new System.Windows.Forms.Panel();
            this.m_GridControl_Target = new Syncfusion.Windows.Forms.Grid.GridControl();
            this.m_ToolBar_Target = new Syncfusion.Windows.Forms.Tools.XPMenus.XPToolBar();
            this.m_barItem_Target_Plazieren = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
            this.m_barItem_Target_Expand = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
            this.m_barItem_Target_Collapse = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
            this.m_DockingClientPanel = new Syncfusion.Windows.Forms.Tools.DockingClientPanel();
            this.m_Panel_ConnectionList = new System.Windows.Forms.Panel();
            this.m_GridControl_Connections = new Syncfusion.Windows.Forms.Grid.GridControl();
            this.m_Label_Connections = new System.Windows.Forms.Label();
            this.m_FrameManager = new Syncfusion.Windows.Forms.Tools.XPMenus.MainFrameBarManager(this.components, this);
            this.m_BarItem_Cut = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
            this.m_BarItem_Copy = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
            this.m_BarItem_NoFilter = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
            this.m_BarItem_Paste = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
            this.m_BarItem_Delete = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
            this.m_BarItem_Rangiert = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
            this.m_BarItem_Rename = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
            this.m_BarItem_Publiziert = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
            this.m_BarItem_NichtRangiert = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
            this.m_ParentBarItem_View_Filter = new Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem();
            this.m_BarItem_View_Stationsexplorer = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
            this.m_BarItem_View_Eigenschaftenfenster = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
            this.m_BarItem_View_Quellkatalog = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
            this.m_BarItem_View_Zielkatalog = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
            this.m_ComboBox_ToolBar_Filter = new Syncfusion.Windows.Forms.Tools.XPMenus.ComboBoxBarItem();
            this.m_BarItem_Insert_LGroup = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
            this.m_BarItem_RestoreDockings = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
            this.m_BarItem_Complete = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
            this.m_BarItem_Insert_LGroup_C = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
            this.m_BarItem_Insert_IR_Group_C = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
            this.m_BarItem_Insert_IR_Group = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
            this.m_BarItem_Insert_Source = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
            this.m_BarItem_Insert_Target = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
            this.m_barItem_View_Expertnmodus = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
            this.m_HelpProvider = new System.Windows.Forms.HelpProvider();
            this.m_ToolTip = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.m_DockingManager)).BeginInit();
            this.m_Panel_TreeView.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_StationExplorerGrid)).BeginInit();
            this.m_Panel_Properties.SuspendLayout();
            this.m_Panel_Source.SuspendLayout();
            this.m_Panel_Source_Back.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_GridControl_Source)).BeginInit();
            this.m_Panel_Target.SuspendLayout();
            this.m_Panel_Target_Back.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_GridControl_Target)).BeginInit();
            this.m_DockingClientPanel.SuspendLayout();
            this.m_Panel_ConnectionList.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_GridControl_Connections)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_FrameManager)).BeginInit();
            this.SuspendLayout();
            // 
            // m_DockingManager
            // 
            this.m_DockingManager.CloseEnabled = false;
            this.m_DockingManager.DisallowFloating = true;
            this.m_DockingManager.DockLayoutStream = ((System.IO.MemoryStream)(resources.GetObject("m_DockingManager.DockLayoutStream")));
            this.m_DockingManager.EnableContextMenu = false;
            this.m_DockingManager.HostControl = this;
            this.m_DockingManager.DockStateChanged += new Syncfusion.Windows.Forms.Tools.DockStateChangeEventHandler(this.OnDockingManager_DockStateChanged);
            this.m_DockingManager.DockAllow += new Syncfusion.Windows.Forms.Tools.DockAllowEventHandler(m_DockingManager_DockAllow);
            this.m_DockingManager.SetDockLabel(this.m_Panel_TreeView, "Anwendungen");
            this.m_DockingManager.SetDockIcon(this.m_Panel_TreeView, 1);
            this.m_DockingManager.SetDockLabel(this.m_Panel_Properties, "Eigenschaften");
            this.m_DockingManager.SetDockIcon(this.m_Panel_Properties, 2);
            this.m_DockingManager.SetDockLabel(this.m_Panel_Source, "Quellen");
            this.m_DockingManager.SetDockIcon(this.m_Panel_Source, 3);
            this.m_DockingManager.SetDockLabel(this.m_Panel_Target, "Ziele");
            this.m_DockingManager.SetDockIcon(this.m_Panel_Target, 4);
            // 
            // m_Panel_TreeView
            // 
            this.m_Panel_TreeView.AccessibleDescription = resources.GetString("m_Panel_TreeView.AccessibleDescription");
            this.m_Panel_TreeView.AccessibleName = resources.GetString("m_Panel_TreeView.AccessibleName");
            this.m_Panel_TreeView.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_Panel_TreeView.Anchor")));
            this.m_Panel_TreeView.AutoScroll = ((bool)(resources.GetObject("m_Panel_TreeView.AutoScroll")));
            this.m_Panel_TreeView.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("m_Panel_TreeView.AutoScrollMargin")));
            this.m_Panel_TreeView.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("m_Panel_TreeView.AutoScrollMinSize")));
            this.m_Panel_TreeView.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_Panel_TreeView.BackgroundImage")));
            this.m_Panel_TreeView.Controls.Add(this.m_StationExplorerGrid);
            this.m_Panel_TreeView.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_Panel_TreeView.Dock")));
            this.m_Panel_TreeView.DockPadding.All = 2;
            this.m_Panel_TreeView.Enabled = ((bool)(resources.GetObject("m_Panel_TreeView.Enabled")));
            this.m_DockingManager.SetEnableDocking(this.m_Panel_TreeView, true);
            this.m_Panel_TreeView.Font = ((System.Drawing.Font)(resources.GetObject("m_Panel_TreeView.Font")));
            this.m_HelpProvider.SetHelpKeyword(this.m_Panel_TreeView, resources.GetString("m_Panel_TreeView.HelpKeyword"));
            this.m_HelpProvider.SetHelpNavigator(this.m_Panel_TreeView, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("m_Panel_TreeView.HelpNavigator"))));
            this.m_HelpProvider.SetHelpString(this.m_Panel_TreeView, resources.GetString("m_Panel_TreeView.HelpString"));
            this.m_Panel_TreeView.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_Panel_TreeView.ImeMode")));
            this.m_Panel_TreeView.Location = ((System.Drawing.Point)(resources.GetObject("m_Panel_TreeView.Location")));
            this.m_Panel_TreeView.Name = "m_Panel_TreeView";
            this.m_Panel_TreeView.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_Panel_TreeView.RightToLeft")));
            this.m_HelpProvider.SetShowHelp(this.m_Panel_TreeView, ((bool)(resources.GetObject("m_Panel_TreeView.ShowHelp"))));
            this.m_Panel_TreeView.Size = ((System.Drawing.Size)(resources.GetObject("m_Panel_TreeView.Size")));
            this.m_Panel_TreeView.TabIndex = ((int)(resources.GetObject("m_Panel_TreeView.TabIndex")));
            this.m_Panel_TreeView.Text = resources.GetString("m_Panel_TreeView.Text");
            this.m_ToolTip.SetToolTip(this.m_Panel_TreeView, resources.GetString("m_Panel_TreeView.ToolTip"));
            this.m_Panel_TreeView.Visible = ((bool)(resources.GetObject("m_Panel_TreeView.Visible")));
            // 
            // m_StationExplorerGrid
            // 
            this.m_StationExplorerGrid.AccessibleDescription = resources.GetString("m_StationExplorerGrid.AccessibleDescription");
            this.m_StationExplorerGrid.AccessibleName = resources.GetString("m_StationExplorerGrid.AccessibleName");
            this.m_StationExplorerGrid.AllowSelection = ((Syncfusion.Windows.Forms.Grid.GridSelectionFlags)(((Syncfusion.Windows.Forms.Grid.GridSelectionFlags.Cell | Syncfusion.Windows.Forms.Grid.GridSelectionFlags.Row)
                        | Syncfusion.Windows.Forms.Grid.GridSelectionFlags.AlphaBlend)));
            this.m_StationExplorerGrid.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_StationExplorerGrid.Anchor")));
            this.m_StationExplorerGrid.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_StationExplorerGrid.BackgroundImage")));
            this.m_StationExplorerGrid.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_StationExplorerGrid.ColCount = 1;
            this.m_StationExplorerGrid.ControllerOptions = ((Syncfusion.Windows.Forms.Grid.GridControllerOptions)(((Syncfusion.Windows.Forms.Grid.GridControllerOptions.ClickCells | Syncfusion.Windows.Forms.Grid.GridControllerOptions.ResizeCells)
                        | Syncfusion.Windows.Forms.Grid.GridControllerOptions.SelectCurrentCell)));
            this.m_StationExplorerGrid.DefaultColWidth = 130;
            this.m_StationExplorerGrid.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_StationExplorerGrid.Dock")));
            this.m_StationExplorerGrid.DragSelectedCellsMouseButtonsMask = System.Windows.Forms.MouseButtons.None;
            this.m_StationExplorerGrid.Enabled = ((bool)(resources.GetObject("m_StationExplorerGrid.Enabled")));
            this.m_StationExplorerGrid.Font = ((System.Drawing.Font)(resources.GetObject("m_StationExplorerGrid.Font")));
            this.m_HelpProvider.SetHelpKeyword(this.m_StationExplorerGrid, resources.GetString("m_StationExplorerGrid.HelpKeyword"));
            this.m_HelpProvider.SetHelpNavigator(this.m_StationExplorerGrid, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("m_StationExplorerGrid.HelpNavigator"))));
            this.m_HelpProvider.SetHelpString(this.m_StationExplorerGrid, resources.GetString("m_StationExplorerGrid.HelpString"));
            this.m_StationExplorerGrid.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_StationExplorerGrid.ImeMode")));
            this.m_StationExplorerGrid.Location = ((System.Drawing.Point)(resources.GetObject("m_StationExplorerGrid.Location")));
            this.m_StationExplorerGrid.Name = "m_StationExplorerGrid";
            this.m_StationExplorerGrid.NumberedColHeaders = false;
            this.m_StationExplorerGrid.NumberedRowHeaders = false;
            this.m_StationExplorerGrid.Properties.DisplayHorzLines = false;
            this.m_StationExplorerGrid.Properties.DisplayVertLines = false;
            this.m_StationExplorerGrid.Properties.MarkColHeader = false;
            this.m_StationExplorerGrid.Properties.MarkRowHeader = false;
            this.m_StationExplorerGrid.Properties.PrintRowHeader = false;
            this.m_StationExplorerGrid.Properties.RowHeaders = false;
            this.m_StationExplorerGrid.ReadOnly = true;
            this.m_StationExplorerGrid.RefreshCurrentCellBehavior = Syncfusion.Windows.Forms.Grid.GridRefreshCurrentCellBehavior.None;
            this.m_StationExplorerGrid.ResizeColsBehavior = ((Syncfusion.Windows.Forms.Grid.GridResizeCellsBehavior)((((Syncfusion.Windows.Forms.Grid.GridResizeCellsBehavior.OutlineHeaders | Syncfusion.Windows.Forms.Grid.GridResizeCellsBehavior.InsideGrid)
                        | Syncfusion.Windows.Forms.Grid.GridResizeCellsBehavior.AllowDragOutside)
                        | Syncfusion.Windows.Forms.Grid.GridResizeCellsBehavior.IgnoreHeaders)));
            this.m_StationExplorerGrid.ResizeRowsBehavior = Syncfusion.Windows.Forms.Grid.GridResizeCellsBehavior.None;
            this.m_StationExplorerGrid.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_StationExplorerGrid.RightToLeft")));
            this.m_StationExplorerGrid.RowCount = 1;
            this.m_StationExplorerGrid.SelectCellsMouseButtonsMask = System.Windows.Forms.MouseButtons.None;
            this.m_StationExplorerGrid.ShowCurrentCellBorderBehavior = Syncfusion.Windows.Forms.Grid.GridShowCurrentCellBorder.AlwaysVisible;
            this.m_HelpProvider.SetShowHelp(this.m_StationExplorerGrid, ((bool)(resources.GetObject("m_StationExplorerGrid.ShowHelp"))));
            this.m_StationExplorerGrid.Size = new System.Drawing.Size(147, 327);
            this.m_StationExplorerGrid.TabIndex = ((int)(resources.GetObject("m_StationExplorerGrid.TabIndex")));
            this.m_StationExplorerGrid.Text = resources.GetString("m_StationExplorerGrid.Text");
            this.m_ToolTip.SetToolTip(this.m_StationExplorerGrid, resources.GetString("m_StationExplorerGrid.ToolTip"));
            this.m_StationExplorerGrid.Visible = ((bool)(resources.GetObject("m_StationExplorerGrid.Visible")));
            // 
            // m_Panel_Properties
            // 
            this.m_Panel_Properties.AccessibleDescription = resources.GetString("m_Panel_Properties.AccessibleDescription");
            this.m_Panel_Properties.AccessibleName = resources.GetString("m_Panel_Properties.AccessibleName");
            this.m_Panel_Properties.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_Panel_Properties.Anchor")));
            this.m_Panel_Properties.AutoScroll = ((bool)(resources.GetObject("m_Panel_Properties.AutoScroll")));
            this.m_Panel_Properties.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("m_Panel_Properties.AutoScrollMargin")));
            this.m_Panel_Properties.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("m_Panel_Properties.AutoScrollMinSize")));
            this.m_Panel_Properties.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_Panel_Properties.BackgroundImage")));
            this.m_Panel_Properties.Controls.Add(this.m_PropertyGrid);
            this.m_Panel_Properties.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_Panel_Properties.Dock")));
            this.m_Panel_Properties.DockPadding.Bottom = 2;
            this.m_Panel_Properties.DockPadding.Left = 2;
            this.m_Panel_Properties.DockPadding.Right = 2;
            this.m_Panel_Properties.DockPadding.Top = 1;
            this.m_Panel_Properties.Enabled = ((bool)(resources.GetObject("m_Panel_Properties.Enabled")));
            this.m_DockingManager.SetEnableDocking(this.m_Panel_Properties, true);
            this.m_Panel_Properties.Font = ((System.Drawing.Font)(resources.GetObject("m_Panel_Properties.Font")));
            this.m_HelpProvider.SetHelpKeyword(this.m_Panel_Properties, resources.GetString("m_Panel_Properties.HelpKeyword"));
            this.m_HelpProvider.SetHelpNavigator(this.m_Panel_Properties, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("m_Panel_Properties.HelpNavigator"))));
            this.m_HelpProvider.SetHelpString(this.m_Panel_Properties, resources.GetString("m_Panel_Properties.HelpString"));
            this.m_Panel_Properties.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_Panel_Properties.ImeMode")));
            this.m_Panel_Properties.Location = ((System.Drawing.Point)(resources.GetObject("m_Panel_Properties.Location")));
            this.m_Panel_Properties.Name = "m_Panel_Properties";
            this.m_Panel_Properties.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_Panel_Properties.RightToLeft")));
            this.m_HelpProvider.SetShowHelp(this.m_Panel_Properties, ((bool)(resources.GetObject("m_Panel_Properties.ShowHelp"))));
            this.m_Panel_Properties.Size = ((System.Drawing.Size)(resources.GetObject("m_Panel_Properties.Size")));
            this.m_Panel_Properties.TabIndex = ((int)(resources.GetObject("m_Panel_Properties.TabIndex")));
            this.m_Panel_Properties.Text = resources.GetString("m_Panel_Properties.Text");
            this.m_ToolTip.SetToolTip(this.m_Panel_Properties, resources.GetString("m_Panel_Properties.ToolTip"));
            this.m_Panel_Properties.Visible = ((bool)(resources.GetObject("m_Panel_Properties.Visible")));
            // 
            // m_PropertyGrid
            // 
            this.m_PropertyGrid.AccessibleDescription = resources.GetString("m_PropertyGrid.AccessibleDescription");
            this.m_PropertyGrid.AccessibleName = resources.GetString("m_PropertyGrid.AccessibleName");
            this.m_PropertyGrid.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_PropertyGrid.Anchor")));
            this.m_PropertyGrid.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_PropertyGrid.BackgroundImage")));
            this.m_PropertyGrid.CommandsVisibleIfAvailable = true;
            this.m_PropertyGrid.Cursor = System.Windows.Forms.Cursors.HSplit;
            this.m_PropertyGrid.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_PropertyGrid.Dock")));
            this.m_PropertyGrid.Enabled = ((bool)(resources.GetObject("m_PropertyGrid.Enabled")));
            this.m_PropertyGrid.Font = ((System.Drawing.Font)(resources.GetObject("m_PropertyGrid.Font")));
            this.m_HelpProvider.SetHelpKeyword(this.m_PropertyGrid, resources.GetString("m_PropertyGrid.HelpKeyword"));
            this.m_HelpProvider.SetHelpNavigator(this.m_PropertyGrid, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("m_PropertyGrid.HelpNavigator"))));
            this.m_HelpProvider.SetHelpString(this.m_PropertyGrid, resources.GetString("m_PropertyGrid.HelpString"));
            this.m_PropertyGrid.HelpVisible = ((bool)(resources.GetObject("m_PropertyGrid.HelpVisible")));
            this.m_PropertyGrid.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_PropertyGrid.ImeMode")));
            this.m_PropertyGrid.LargeButtons = false;
            this.m_PropertyGrid.LineColor = System.Drawing.SystemColors.ScrollBar;
            this.m_PropertyGrid.Location = ((System.Drawing.Point)(resources.GetObject("m_PropertyGrid.Location")));
            this.m_PropertyGrid.Name = "m_PropertyGrid";
            this.m_PropertyGrid.PropertySort = System.Windows.Forms.PropertySort.Categorized;
            this.m_PropertyGrid.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_PropertyGrid.RightToLeft")));
            this.m_HelpProvider.SetShowHelp(this.m_PropertyGrid, ((bool)(resources.GetObject("m_PropertyGrid.ShowHelp"))));
            this.m_PropertyGrid.Size = ((System.Drawing.Size)(resources.GetObject("m_PropertyGrid.Size")));
            this.m_PropertyGrid.TabIndex = ((int)(resources.GetObject("m_PropertyGrid.TabIndex")));
            this.m_PropertyGrid.TabStop = false;
            this.m_PropertyGrid.Text = resources.GetString("m_PropertyGrid.Text");
            this.m_PropertyGrid.ToolbarVisible = false;
            this.m_ToolTip.SetToolTip(this.m_PropertyGrid, resources.GetString("m_PropertyGrid.ToolTip"));
            this.m_PropertyGrid.ViewBackColor = System.Drawing.SystemColors.Window;
            this.m_PropertyGrid.ViewForeColor = System.Drawing.SystemColors.WindowText;
            this.m_PropertyGrid.Visible = ((bool)(resources.GetObject("m_PropertyGrid.Visible")));
            // 
            // m_Panel_Source
            // 
            this.m_Panel_Source.AccessibleDescription = resources.GetString("m_Panel_Source.AccessibleDescription");
            this.m_Panel_Source.AccessibleName = resources.GetString("m_Panel_Source.AccessibleName");
            this.m_Panel_Source.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_Panel_Source.Anchor")));
            this.m_Panel_Source.AutoScroll = ((bool)(resources.GetObject("m_Panel_Source.AutoScroll")));
            this.m_Panel_Source.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("m_Panel_Source.AutoScrollMargin")));
            this.m_Panel_Source.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("m_Panel_Source.AutoScrollMinSize")));
            this.m_Panel_Source.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_Panel_Source.BackgroundImage")));
            this.m_Panel_Source.Controls.Add(this.m_Panel_Source_Back);
            this.m_Panel_Source.Controls.Add(this.m_ToolBar_Source);
            this.m_Panel_Source.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_Panel_Source.Dock")));
            this.m_Panel_Source.Enabled = ((bool)(resources.GetObject("m_Panel_Source.Enabled")));
            this.m_DockingManager.SetEnableDocking(this.m_Panel_Source, true);
            this.m_Panel_Source.Font = ((System.Drawing.Font)(resources.GetObject("m_Panel_Source.Font")));
            this.m_HelpProvider.SetHelpKeyword(this.m_Panel_Source, resources.GetString("m_Panel_Source.HelpKeyword"));
            this.m_HelpProvider.SetHelpNavigator(this.m_Panel_Source, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("m_Panel_Source.HelpNavigator"))));
            this.m_HelpProvider.SetHelpString(this.m_Panel_Source, resources.GetString("m_Panel_Source.HelpString"));
            this.m_Panel_Source.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_Panel_Source.ImeMode")));
            this.m_Panel_Source.Location = ((System.Drawing.Point)(resources.GetObject("m_Panel_Source.Location")));
            this.m_Panel_Source.Name = "m_Panel_Source";
            this.m_Panel_Source.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_Panel_Source.RightToLeft")));
            this.m_HelpProvider.SetShowHelp(this.m_Panel_Source, ((bool)(resources.GetObject("m_Panel_Source.ShowHelp"))));
            this.m_Panel_Source.Size = ((System.Drawing.Size)(resources.GetObject("m_Panel_Source.Size")));
            this.m_Panel_Source.TabIndex = ((int)(resources.GetObject("m_Panel_Source.TabIndex")));
            this.m_Panel_Source.Text = resources.GetString("m_Panel_Source.Text");
            this.m_ToolTip.SetToolTip(this.m_Panel_Source, resources.GetString("m_Panel_Source.ToolTip"));
            this.m_Panel_Source.Visible = ((bool)(resources.GetObject("m_Panel_Source.Visible")));
            // 
            // m_Panel_Source_Back
            // 
            this.m_Panel_Source_Back.AccessibleDescription = resources.GetString("m_Panel_Source_Back.AccessibleDescription");
            this.m_Panel_Source_Back.AccessibleName = resources.GetString("m_Panel_Source_Back.AccessibleName");
            this.m_Panel_Source_Back.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_Panel_Source_Back.Anchor")));
            this.m_Panel_Source_Back.AutoScroll = ((bool)(resources.GetObject("m_Panel_Source_Back.AutoScroll")));
            this.m_Panel_Source_Back.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("m_Panel_Source_Back.AutoScrollMargin")));
            this.m_Panel_Source_Back.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("m_Panel_Source_Back.AutoScrollMinSize")));
            this.m_Panel_Source_Back.BackColor = System.Drawing.SystemColors.Window;
            this.m_Panel_Source_Back.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_Panel_Source_Back.BackgroundImage")));
            this.m_Panel_Source_Back.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_Panel_Source_Back.Controls.Add(this.m_GridControl_Source);
            this.m_Panel_Source_Back.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_Panel_Source_Back.Dock")));
            this.m_Panel_Source_Back.Enabled = ((bool)(resources.GetObject("m_Panel_Source_Back.Enabled")));
            this.m_Panel_Source_Back.Font = ((System.Drawing.Font)(resources.GetObject("m_Panel_Source_Back.Font")));
            this.m_HelpProvider.SetHelpKeyword(this.m_Panel_Source_Back, resources.GetString("m_Panel_Source_Back.HelpKeyword"));
            this.m_HelpProvider.SetHelpNavigator(this.m_Panel_Source_Back, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("m_Panel_Source_Back.HelpNavigator"))));
            this.m_HelpProvider.SetHelpString(this.m_Panel_Source_Back, resources.GetString("m_Panel_Source_Back.HelpString"));
            this.m_Panel_Source_Back.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_Panel_Source_Back.ImeMode")));
            this.m_Panel_Source_Back.Location = ((System.Drawing.Point)(resources.GetObject("m_Panel_Source_Back.Location")));
            this.m_Panel_Source_Back.Name = "m_Panel_Source_Back";
            this.m_Panel_Source_Back.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_Panel_Source_Back.RightToLeft")));
            this.m_HelpProvider.SetShowHelp(this.m_Panel_Source_Back, ((bool)(resources.GetObject("m_Panel_Source_Back.ShowHelp"))));
            this.m_Panel_Source_Back.Size = ((System.Drawing.Size)(resources.GetObject("m_Panel_Source_Back.Size")));
            this.m_Panel_Source_Back.TabIndex = ((int)(resources.GetObject("m_Panel_Source_Back.TabIndex")));
            this.m_Panel_Source_Back.Text = resources.GetString("m_Panel_Source_Back.Text");
            this.m_ToolTip.SetToolTip(this.m_Panel_Source_Back, resources.GetString("m_Panel_Source_Back.ToolTip"));
            this.m_Panel_Source_Back.Visible = ((bool)(resources.GetObject("m_Panel_Source_Back.Visible")));
            // 
            // m_GridControl_Source
            // 
            this.m_GridControl_Source.AccessibleDescription = resources.GetString("m_GridControl_Source.AccessibleDescription");
            this.m_GridControl_Source.AccessibleName = resources.GetString("m_GridControl_Source.AccessibleName");
            this.m_GridControl_Source.AllowSelection = ((Syncfusion.Windows.Forms.Grid.GridSelectionFlags)(((Syncfusion.Windows.Forms.Grid.GridSelectionFlags.Cell | Syncfusion.Windows.Forms.Grid.GridSelectionFlags.Row)
                        | Syncfusion.Windows.Forms.Grid.GridSelectionFlags.AlphaBlend)));
            this.m_GridControl_Source.AlphaBlendSelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.m_GridControl_Source.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_GridControl_Source.Anchor")));
            this.m_GridControl_Source.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_GridControl_Source.BackgroundImage")));
            this.m_GridControl_Source.ColCount = 2;
            this.m_GridControl_Source.ControllerOptions = ((Syncfusion.Windows.Forms.Grid.GridControllerOptions)(((Syncfusion.Windows.Forms.Grid.GridControllerOptions.ClickCells | Syncfusion.Windows.Forms.Grid.GridControllerOptions.ResizeCells)
                        | Syncfusion.Windows.Forms.Grid.GridControllerOptions.SelectCurrentCell)));
            this.m_GridControl_Source.Data = ((Syncfusion.Windows.Forms.Grid.GridData)(resources.GetObject("m_GridControl_Source.Data")));
            this.m_GridControl_Source.DefaultRowHeight = 18;
            this.m_GridControl_Source.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_GridControl_Source.Dock")));
            this.m_GridControl_Source.DragSelectedCellsMouseButtonsMask = System.Windows.Forms.MouseButtons.None;
            this.m_GridControl_Source.Enabled = ((bool)(resources.GetObject("m_GridControl_Source.Enabled")));
            this.m_GridControl_Source.Font = ((System.Drawing.Font)(resources.GetObject("m_GridControl_Source.Font")));
            this.m_HelpProvider.SetHelpKeyword(this.m_GridControl_Source, resources.GetString("m_GridControl_Source.HelpKeyword"));
            this.m_HelpProvider.SetHelpNavigator(this.m_GridControl_Source, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("m_GridControl_Source.HelpNavigator"))));
            this.m_HelpProvider.SetHelpString(this.m_GridControl_Source, resources.GetString("m_GridControl_Source.HelpString"));
            this.m_GridControl_Source.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_GridControl_Source.ImeMode")));
            this.m_GridControl_Source.ListBoxSelectionMode = System.Windows.Forms.SelectionMode.One;
            this.m_GridControl_Source.Location = ((System.Drawing.Point)(resources.GetObject("m_GridControl_Source.Location")));
            this.m_GridControl_Source.MinResizeColSize = 65;
            this.m_GridControl_Source.Name = "m_GridControl_Source";
            this.m_GridControl_Source.NumberedColHeaders = false;
            this.m_GridControl_Source.NumberedRowHeaders = false;
            this.m_GridControl_Source.Properties.DisplayHorzLines = false;
            this.m_GridControl_Source.Properties.DisplayVertLines = false;
            this.m_GridControl_Source.Properties.MarkColHeader = false;
            this.m_GridControl_Source.Properties.MarkRowHeader = false;
            this.m_GridControl_Source.Properties.PrintRowHeader = false;
            this.m_GridControl_Source.Properties.RowHeaders = false;
            this.m_GridControl_Source.ReadOnly = true;
            this.m_GridControl_Source.ResizeRowsBehavior = Syncfusion.Windows.Forms.Grid.GridResizeCellsBehavior.None;
            this.m_GridControl_Source.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_GridControl_Source.RightToLeft")));
            this.m_GridControl_Source.RowCount = 0;
            this.m_GridControl_Source.ShowCurrentCellBorderBehavior = Syncfusion.Windows.Forms.Grid.GridShowCurrentCellBorder.AlwaysVisible;
            this.m_HelpProvider.SetShowHelp(this.m_GridControl_Source, ((bool)(resources.GetObject("m_GridControl_Source.ShowHelp"))));
            this.m_GridControl_Source.Size = new System.Drawing.Size(320, 118);
            this.m_GridControl_Source.TabIndex = ((int)(resources.GetObject("m_GridControl_Source.TabIndex")));
            gridStyleInfo1.ReadOnly = true;
            gridStyleInfo1.ShowButtons = Syncfusion.Windows.Forms.Grid.GridShowButtons.Show;
            gridStyleInfo1.WrapText = false;
            this.m_GridControl_Source.TableStyle = gridStyleInfo1;
            this.m_GridControl_Source.TabStop = false;
            this.m_GridControl_Source.Text = resources.GetString("m_GridControl_Source.Text");
            this.m_ToolTip.SetToolTip(this.m_GridControl_Source, resources.GetString("m_GridControl_Source.ToolTip"));
            this.m_GridControl_Source.Visible = ((bool)(resources.GetObject("m_GridControl_Source.Visible")));
            // 
            // m_ToolBar_Source
            // 
            this.m_ToolBar_Source.AccessibleDescription = resources.GetString("m_ToolBar_Source.AccessibleDescription");
            this.m_ToolBar_Source.AccessibleName = resources.GetString("m_ToolBar_Source.AccessibleName");
            this.m_ToolBar_Source.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_ToolBar_Source.Anchor")));
            this.m_ToolBar_Source.BackColor = System.Drawing.SystemColors.Control;
            this.m_ToolBar_Source.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_ToolBar_Source.BackgroundImage")));
            this.m_ToolBar_Source.Bar = new Syncfusion.Windows.Forms.Tools.XPMenus.Bar(null, "", ((Syncfusion.Windows.Forms.Tools.XPMenus.BarStyle)(((Syncfusion.Windows.Forms.Tools.XPMenus.BarStyle.MultiLine
                        | Syncfusion.Windows.Forms.Tools.XPMenus.BarStyle.RotateWhenVertical)
                        | Syncfusion.Windows.Forms.Tools.XPMenus.BarStyle.UseWholeRow))), null, null);
            this.m_ToolBar_Source.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_ToolBar_Source.Dock")));
            this.m_ToolBar_Source.Enabled = ((bool)(resources.GetObject("m_ToolBar_Source.Enabled")));
            this.m_ToolBar_Source.Font = ((System.Drawing.Font)(resources.GetObject("m_ToolBar_Source.Font")));
            this.m_HelpProvider.SetHelpKeyword(this.m_ToolBar_Source, resources.GetString("m_ToolBar_Source.HelpKeyword"));
            this.m_HelpProvider.SetHelpNavigator(this.m_ToolBar_Source, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("m_ToolBar_Source.HelpNavigator"))));
            this.m_HelpProvider.SetHelpString(this.m_ToolBar_Source, resources.GetString("m_ToolBar_Source.HelpString"));
            this.m_ToolBar_Source.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_ToolBar_Source.ImeMode")));
            this.m_ToolBar_Source.Items.AddRange(new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem[] {
            this.m_barItem_Source_Plazieren,
            this.m_barItem_Source_ExpandTree,
            this.m_barItem_Source_CollapseTree});
            this.m_ToolBar_Source.Location = ((System.Drawing.Point)(resources.GetObject("m_ToolBar_Source.Location")));
            this.m_ToolBar_Source.Name = "m_ToolBar_Source";
            this.m_ToolBar_Source.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_ToolBar_Source.RightToLeft")));
            this.m_ToolBar_Source.SeparatorIndices.AddRange(new int[] {
            1});
            this.m_HelpProvider.SetShowHelp(this.m_ToolBar_Source, ((bool)(resources.GetObject("m_ToolBar_Source.ShowHelp"))));
            this.m_ToolBar_Source.Size = ((System.Drawing.Size)(resources.GetObject("m_ToolBar_Source.Size")));
            this.m_ToolBar_Source.TabIndex = ((int)(resources.GetObject("m_ToolBar_Source.TabIndex")));
            this.m_ToolBar_Source.Text = resources.GetString("m_ToolBar_Source.Text");
            this.m_ToolTip.SetToolTip(this.m_ToolBar_Source, resources.GetString("m_ToolBar_Source.ToolTip"));
            this.m_ToolBar_Source.Visible = ((bool)(resources.GetObject("m_ToolBar_Source.Visible")));
            // 
            // m_barItem_Source_Plazieren
            // 
            this.m_barItem_Source_Plazieren.CategoryIndex = -1;
            this.m_barItem_Source_Plazieren.Customizable = false;
            this.m_barItem_Source_Plazieren.Enabled = ((bool)(resources.GetObject("m_barItem_Source_Plazieren.Enabled")));
            this.m_barItem_Source_Plazieren.ID = "ToolbarQuellkatalogObjektPublizieren";
            this.m_barItem_Source_Plazieren.ImageIndex = ((int)(resources.GetObject("m_barItem_Source_Plazieren.ImageIndex")));
            this.m_barItem_Source_Plazieren.IsRecentlyUsedItem = ((bool)(resources.GetObject("m_barItem_Source_Plazieren.IsRecentlyUsedItem")));
            this.m_barItem_Source_Plazieren.PaintStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.PaintStyle)(resources.GetObject("m_barItem_Source_Plazieren.PaintStyle")));
            this.m_barItem_Source_Plazieren.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("m_barItem_Source_Plazieren.Shortcut")));
            this.m_barItem_Source_Plazieren.ShortcutText = resources.GetString("m_barItem_Source_Plazieren.ShortcutText");
            this.m_barItem_Source_Plazieren.Text = resources.GetString("m_barItem_Source_Plazieren.Text");
            this.m_barItem_Source_Plazieren.Tooltip = resources.GetString("m_barItem_Source_Plazieren.Tooltip");
            this.m_barItem_Source_Plazieren.Visible = ((bool)(resources.GetObject("m_barItem_Source_Plazieren.Visible")));
            // 
            // m_barItem_Source_ExpandTree
            // 
            this.m_barItem_Source_ExpandTree.CategoryIndex = -1;
            this.m_barItem_Source_ExpandTree.Customizable = false;
            this.m_barItem_Source_ExpandTree.Enabled = ((bool)(resources.GetObject("m_barItem_Source_ExpandTree.Enabled")));
            this.m_barItem_Source_ExpandTree.ID = "ToolbarQuellkatalogAllesAufklappen";
            this.m_barItem_Source_ExpandTree.ImageIndex = ((int)(resources.GetObject("m_barItem_Source_ExpandTree.ImageIndex")));
            this.m_barItem_Source_ExpandTree.IsRecentlyUsedItem = ((bool)(resources.GetObject("m_barItem_Source_ExpandTree.IsRecentlyUsedItem")));
            this.m_barItem_Source_ExpandTree.PaintStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.PaintStyle)(resources.GetObject("m_barItem_Source_ExpandTree.PaintStyle")));
            this.m_barItem_Source_ExpandTree.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("m_barItem_Source_ExpandTree.Shortcut")));
            this.m_barItem_Source_ExpandTree.ShortcutText = resources.GetString("m_barItem_Source_ExpandTree.ShortcutText");
            this.m_barItem_Source_ExpandTree.Text = resources.GetString("m_barItem_Source_ExpandTree.Text");
            this.m_barItem_Source_ExpandTree.Tooltip = resources.GetString("m_barItem_Source_ExpandTree.Tooltip");
            this.m_barItem_Source_ExpandTree.Visible = ((bool)(resources.GetObject("m_barItem_Source_ExpandTree.Visible")));
            // 
            // m_barItem_Source_CollapseTree
            // 
            this.m_barItem_Source_CollapseTree.CategoryIndex = -1;
            this.m_barItem_Source_CollapseTree.Customizable = false;
            this.m_barItem_Source_CollapseTree.Enabled = ((bool)(resources.GetObject("m_barItem_Source_CollapseTree.Enabled")));
            this.m_barItem_Source_CollapseTree.ID = "ToolbarQuellkatalogAllesZuklappen";
            this.m_barItem_Source_CollapseTree.ImageIndex = ((int)(resources.GetObject("m_barItem_Source_CollapseTree.ImageIndex")));
            this.m_barItem_Source_CollapseTree.IsRecentlyUsedItem = ((bool)(resources.GetObject("m_barItem_Source_CollapseTree.IsRecentlyUsedItem")));
            this.m_barItem_Source_CollapseTree.PaintStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.PaintStyle)(resources.GetObject("m_barItem_Source_CollapseTree.PaintStyle")));
            this.m_barItem_Source_CollapseTree.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("m_barItem_Source_CollapseTree.Shortcut")));
            this.m_barItem_Source_CollapseTree.ShortcutText = resources.GetString("m_barItem_Source_CollapseTree.ShortcutText");
            this.m_barItem_Source_CollapseTree.Text = resources.GetString("m_barItem_Source_CollapseTree.Text");
            this.m_barItem_Source_CollapseTree.Tooltip = resources.GetString("m_barItem_Source_CollapseTree.Tooltip");
            this.m_barItem_Source_CollapseTree.Visible = ((bool)(resources.GetObject("m_barItem_Source_CollapseTree.Visible")));
            // 
            // m_Panel_Target
            // 
            this.m_Panel_Target.AccessibleDescription = resources.GetString("m_Panel_Target.AccessibleDescription");
            this.m_Panel_Target.AccessibleName = resources.GetString("m_Panel_Target.AccessibleName");
            this.m_Panel_Target.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_Panel_Target.Anchor")));
            this.m_Panel_Target.AutoScroll = ((bool)(resources.GetObject("m_Panel_Target.AutoScroll")));
            this.m_Panel_Target.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("m_Panel_Target.AutoScrollMargin")));
            this.m_Panel_Target.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("m_Panel_Target.AutoScrollMinSize")));
            this.m_Panel_Target.BackColor = System.Drawing.SystemColors.Control;
            this.m_Panel_Target.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_Panel_Target.BackgroundImage")));
            this.m_Panel_Target.Controls.Add(this.m_Panel_Target_Back);
            this.m_Panel_Target.Controls.Add(this.m_ToolBar_Target);
            this.m_Panel_Target.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_Panel_Target.Dock")));
            this.m_Panel_Target.Enabled = ((bool)(resources.GetObject("m_Panel_Target.Enabled")));
            this.m_DockingManager.SetEnableDocking(this.m_Panel_Target, true);
            this.m_Panel_Target.Font = ((System.Drawing.Font)(resources.GetObject("m_Panel_Target.Font")));
            this.m_HelpProvider.SetHelpKeyword(this.m_Panel_Target, resources.GetString("m_Panel_Target.HelpKeyword"));
            this.m_HelpProvider.SetHelpNavigator(this.m_Panel_Target, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("m_Panel_Target.HelpNavigator"))));
            this.m_HelpProvider.SetHelpString(this.m_Panel_Target, resources.GetString("m_Panel_Target.HelpString"));
            this.m_Panel_Target.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_Panel_Target.ImeMode")));
            this.m_Panel_Target.Location = ((System.Drawing.Point)(resources.GetObject("m_Panel_Target.Location")));
            this.m_Panel_Target.Name = "m_Panel_Target";
            this.m_Panel_Target.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_Panel_Target.RightToLeft")));
            this.m_HelpProvider.SetShowHelp(this.m_Panel_Target, ((bool)(resources.GetObject("m_Panel_Target.ShowHelp"))));
            this.m_Panel_Target.Size = ((System.Drawing.Size)(resources.GetObject("m_Panel_Target.Size")));
            this.m_Panel_Target.TabIndex = ((int)(resources.GetObject("m_Panel_Target.TabIndex")));
            this.m_Panel_Target.Text = resources.GetString("m_Panel_Target.Text");
            this.m_ToolTip.SetToolTip(this.m_Panel_Target, resources.GetString("m_Panel_Target.ToolTip"));
            this.m_Panel_Target.Visible = ((bool)(resources.GetObject("m_Panel_Target.Visible")));
            // 
            // m_Panel_Target_Back
            // 
            this.m_Panel_Target_Back.AccessibleDescription = resources.GetString("m_Panel_Target_Back.AccessibleDescription");
            this.m_Panel_Target_Back.AccessibleName = resources.GetString("m_Panel_Target_Back.AccessibleName");
            this.m_Panel_Target_Back.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_Panel_Target_Back.Anchor")));
            this.m_Panel_Target_Back.AutoScroll = ((bool)(resources.GetObject("m_Panel_Target_Back.AutoScroll")));
            this.m_Panel_Target_Back.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("m_Panel_Target_Back.AutoScrollMargin")));
            this.m_Panel_Target_Back.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("m_Panel_Target_Back.AutoScrollMinSize")));
            this.m_Panel_Target_Back.BackColor = System.Drawing.SystemColors.Window;
            this.m_Panel_Target_Back.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_Panel_Target_Back.BackgroundImage")));
            this.m_Panel_Target_Back.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_Panel_Target_Back.Controls.Add(this.m_GridControl_Target);
            this.m_Panel_Target_Back.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_Panel_Target_Back.Dock")));
            this.m_Panel_Target_Back.Enabled = ((bool)(resources.GetObject("m_Panel_Target_Back.Enabled")));
            this.m_Panel_Target_Back.Font = ((System.Drawing.Font)(resources.GetObject("m_Panel_Target_Back.Font")));
            this.m_HelpProvider.SetHelpKeyword(this.m_Panel_Target_Back, resources.GetString("m_Panel_Target_Back.HelpKeyword"));
            this.m_HelpProvider.SetHelpNavigator(this.m_Panel_Target_Back, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("m_Panel_Target_Back.HelpNavigator"))));
            this.m_HelpProvider.SetHelpString(this.m_Panel_Target_Back, resources.GetString("m_Panel_Target_Back.HelpString"));
            this.m_Panel_Target_Back.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_Panel_Target_Back.ImeMode")));
            this.m_Panel_Target_Back.Location = ((System.Drawing.Point)(resources.GetObject("m_Panel_Target_Back.Location")));
            this.m_Panel_Target_Back.Name = "m_Panel_Target_Back";
            this.m_Panel_Target_Back.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_Panel_Target_Back.RightToLeft")));
            this.m_HelpProvider.SetShowHelp(this.m_Panel_Target_Back, ((bool)(resources.GetObject("m_Panel_Target_Back.ShowHelp"))));
            this.m_Panel_Target_Back.Size = ((System.Drawing.Size)(resources.GetObject("m_Panel_Target_Back.Size")));
            this.m_Panel_Target_Back.TabIndex = ((int)(resources.GetObject("m_Panel_Target_Back.TabIndex")));
            this.m_Panel_Target_Back.Text = resources.GetString("m_Panel_Target_Back.Text");
            this.m_ToolTip.SetToolTip(this.m_Panel_Target_Back, resources.GetString("m_Panel_Target_Back.ToolTip"));
            this.m_Panel_Target_Back.Visible = ((bool)(resources.GetObject("m_Panel_Target_Back.Visible")));
            // 
            // m_GridControl_Target
            // 
            this.m_GridControl_Target.AccessibleDescription = resources.GetString("m_GridControl_Target.AccessibleDescription");
            this.m_GridControl_Target.AccessibleName = resources.GetString("m_GridControl_Target.AccessibleName");
            this.m_GridControl_Target.AllowSelection = ((Syncfusion.Windows.Forms.Grid.GridSelectionFlags)(((Syncfusion.Windows.Forms.Grid.GridSelectionFlags.Cell | Syncfusion.Windows.Forms.Grid.GridSelectionFlags.Row)
                        | Syncfusion.Windows.Forms.Grid.GridSelectionFlags.AlphaBlend)));
            this.m_GridControl_Target.AlphaBlendSelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.m_GridControl_Target.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_GridControl_Target.Anchor")));
            this.m_GridControl_Target.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_GridControl_Target.BackgroundImage")));
            this.m_GridControl_Target.ColCount = 2;
            this.m_GridControl_Target.ControllerOptions = ((Syncfusion.Windows.Forms.Grid.GridControllerOptions)(((Syncfusion.Windows.Forms.Grid.GridControllerOptions.ClickCells | Syncfusion.Windows.Forms.Grid.GridControllerOptions.ResizeCells)
                        | Syncfusion.Windows.Forms.Grid.GridControllerOptions.SelectCurrentCell)));
            this.m_GridControl_Target.DefaultRowHeight = 18;
            this.m_GridControl_Target.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_GridControl_Target.Dock")));
            this.m_GridControl_Target.DragSelectedCellsMouseButtonsMask = System.Windows.Forms.MouseButtons.None;
            this.m_GridControl_Target.Enabled = ((bool)(resources.GetObject("m_GridControl_Target.Enabled")));
            this.m_GridControl_Target.Font = ((System.Drawing.Font)(resources.GetObject("m_GridControl_Target.Font")));
            this.m_HelpProvider.SetHelpKeyword(this.m_GridControl_Target, resources.GetString("m_GridControl_Target.HelpKeyword"));
            this.m_HelpProvider.SetHelpNavigator(this.m_GridControl_Target, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("m_GridControl_Target.HelpNavigator"))));
            this.m_HelpProvider.SetHelpString(this.m_GridControl_Target, resources.GetString("m_GridControl_Target.HelpString"));
            this.m_GridControl_Target.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_GridControl_Target.ImeMode")));
            this.m_GridControl_Target.ListBoxSelectionMode = System.Windows.Forms.SelectionMode.One;
            this.m_GridControl_Target.Location = ((System.Drawing.Point)(resources.GetObject("m_GridControl_Target.Location")));
            this.m_GridControl_Target.MinResizeColSize = 65;
            this.m_GridControl_Target.Name = "m_GridControl_Target";
            this.m_GridControl_Target.NumberedColHeaders = false;
            this.m_GridControl_Target.NumberedRowHeaders = false;
            this.m_GridControl_Target.Properties.DisplayHorzLines = false;
            this.m_GridControl_Target.Properties.DisplayVertLines = false;
            this.m_GridControl_Target.Properties.MarkColHeader = false;
            this.m_GridControl_Target.Properties.MarkRowHeader = false;
            this.m_GridControl_Target.Properties.PrintRowHeader = false;
            this.m_GridControl_Target.Properties.RowHeaders = false;
            this.m_GridControl_Target.ReadOnly = true;
            this.m_GridControl_Target.ResizeRowsBehavior = Syncfusion.Windows.Forms.Grid.GridResizeCellsBehavior.None;
            this.m_GridControl_Target.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_GridControl_Target.RightToLeft")));
            this.m_GridControl_Target.RowCount = 0;
            this.m_GridControl_Target.ShowCurrentCellBorderBehavior = Syncfusion.Windows.Forms.Grid.GridShowCurrentCellBorder.AlwaysVisible;
            this.m_HelpProvider.SetShowHelp(this.m_GridControl_Target, ((bool)(resources.GetObject("m_GridControl_Target.ShowHelp"))));
            this.m_GridControl_Target.Size = new System.Drawing.Size(316, 118);
            this.m_GridControl_Target.TabIndex = ((int)(resources.GetObject("m_GridControl_Target.TabIndex")));
            this.m_GridControl_Target.TabStop = false;
            this.m_GridControl_Target.Text = resources.GetString("m_GridControl_Target.Text");
            this.m_ToolTip.SetToolTip(this.m_GridControl_Target, resources.GetString("m_GridControl_Target.ToolTip"));
            this.m_GridControl_Target.Visible = ((bool)(resources.GetObject("m_GridControl_Target.Visible")));
            // 
            // m_ToolBar_Target
            // 
            this.m_ToolBar_Target.AccessibleDescription = resources.GetString("m_ToolBar_Target.AccessibleDescription");
            this.m_ToolBar_Target.AccessibleName = resources.GetString("m_ToolBar_Target.AccessibleName");
            this.m_ToolBar_Target.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_ToolBar_Target.Anchor")));
            this.m_ToolBar_Target.BackColor = System.Drawing.SystemColors.Control;
            this.m_ToolBar_Target.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_ToolBar_Target.BackgroundImage")));
            this.m_ToolBar_Target.Bar = new Syncfusion.Windows.Forms.Tools.XPMenus.Bar(null, "", ((Syncfusion.Windows.Forms.Tools.XPMenus.BarStyle)(((Syncfusion.Windows.Forms.Tools.XPMenus.BarStyle.MultiLine
                        | Syncfusion.Windows.Forms.Tools.XPMenus.BarStyle.RotateWhenVertical)
                        | Syncfusion.Windows.Forms.Tools.XPMenus.BarStyle.UseWholeRow))), null, null);
            this.m_ToolBar_Target.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_ToolBar_Target.Dock")));
            this.m_ToolBar_Target.Enabled = ((bool)(resources.GetObject("m_ToolBar_Target.Enabled")));
            this.m_ToolBar_Target.Font = ((System.Drawing.Font)(resources.GetObject("m_ToolBar_Target.Font")));
            this.m_HelpProvider.SetHelpKeyword(this.m_ToolBar_Target, resources.GetString("m_ToolBar_Target.HelpKeyword"));
            this.m_HelpProvider.SetHelpNavigator(this.m_ToolBar_Target, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("m_ToolBar_Target.HelpNavigator"))));
            this.m_HelpProvider.SetHelpString(this.m_ToolBar_Target, resources.GetString("m_ToolBar_Target.HelpString"));
            this.m_ToolBar_Target.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_ToolBar_Target.ImeMode")));
            this.m_ToolBar_Target.Items.AddRange(new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem[] {
            this.m_barItem_Target_Plazieren,
            this.m_barItem_Target_Expand,
            this.m_barItem_Target_Collapse});
            this.m_ToolBar_Target.Location = ((System.Drawing.Point)(resources.GetObject("m_ToolBar_Target.Location")));
            this.m_ToolBar_Target.Name = "m_ToolBar_Target";
            this.m_ToolBar_Target.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_ToolBar_Target.RightToLeft")));
            this.m_ToolBar_Target.SeparatorIndices.AddRange(new int[] {
            1});
            this.m_HelpProvider.SetShowHelp(this.m_ToolBar_Target, ((bool)(resources.GetObject("m_ToolBar_Target.ShowHelp"))));
            this.m_ToolBar_Target.Size = ((System.Drawing.Size)(resources.GetObject("m_ToolBar_Target.Size")));
            this.m_ToolBar_Target.TabIndex = ((int)(resources.GetObject("m_ToolBar_Target.TabIndex")));
            this.m_ToolBar_Target.Text = resources.GetString("m_ToolBar_Target.Text");
            this.m_ToolTip.SetToolTip(this.m_ToolBar_Target, resources.GetString("m_ToolBar_Target.ToolTip"));
            this.m_ToolBar_Target.Visible = ((bool)(resources.GetObject("m_ToolBar_Target.Visible")));
            // 
            // m_barItem_Target_Plazieren
            // 
            this.m_barItem_Target_Plazieren.CategoryIndex = -1;
            this.m_barItem_Target_Plazieren.Enabled = ((bool)(resources.GetObject("m_barItem_Target_Plazieren.Enabled")));
            this.m_barItem_Target_Plazieren.ID = "ToolbarZielkatalogObjektPublizieren";
            this.m_barItem_Target_Plazieren.ImageIndex = ((int)(resources.GetObject("m_barItem_Target_Plazieren.ImageIndex")));
            this.m_barItem_Target_Plazieren.IsRecentlyUsedItem = ((bool)(resources.GetObject("m_barItem_Target_Plazieren.IsRecentlyUsedItem")));
            this.m_barItem_Target_Plazieren.PaintStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.PaintStyle)(resources.GetObject("m_barItem_Target_Plazieren.PaintStyle")));
            this.m_barItem_Target_Plazieren.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("m_barItem_Target_Plazieren.Shortcut")));
            this.m_barItem_Target_Plazieren.ShortcutText = resources.GetString("m_barItem_Target_Plazieren.ShortcutText");
            this.m_barItem_Target_Plazieren.Text = resources.GetString("m_barItem_Target_Plazieren.Text");
            this.m_barItem_Target_Plazieren.Tooltip = resources.GetString("m_barItem_Target_Plazieren.Tooltip");
            this.m_barItem_Target_Plazieren.Visible = ((bool)(resources.GetObject("m_barItem_Target_Plazieren.Visible")));
            // 
            // m_barItem_Target_Expand
            // 
            this.m_barItem_Target_Expand.CategoryIndex = -1;
            this.m_barItem_Target_Expand.Enabled = ((bool)(resources.GetObject("m_barItem_Target_Expand.Enabled")));
            this.m_barItem_Target_Expand.ID = "ToolbarZielkatalogAllesAufklappen";
            this.m_barItem_Target_Expand.ImageIndex = ((int)(resources.GetObject("m_barItem_Target_Expand.ImageIndex")));
            this.m_barItem_Target_Expand.IsRecentlyUsedItem = ((bool)(resources.GetObject("m_barItem_Target_Expand.IsRecentlyUsedItem")));
            this.m_barItem_Target_Expand.PaintStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.PaintStyle)(resources.GetObject("m_barItem_Target_Expand.PaintStyle")));
            this.m_barItem_Target_Expand.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("m_barItem_Target_Expand.Shortcut")));
            this.m_barItem_Target_Expand.ShortcutText = resources.GetString("m_barItem_Target_Expand.ShortcutText");
            this.m_barItem_Target_Expand.Text = resources.GetString("m_barItem_Target_Expand.Text");
            this.m_barItem_Target_Expand.Tooltip = resources.GetString("m_barItem_Target_Expand.Tooltip");
            this.m_barItem_Target_Expand.Visible = ((bool)(resources.GetObject("m_barItem_Target_Expand.Visible")));
            // 
            // m_barItem_Target_Collapse
            // 
            this.m_barItem_Target_Collapse.CategoryIndex = -1;
            this.m_barItem_Target_Collapse.Enabled = ((bool)(resources.GetObject("m_barItem_Target_Collapse.Enabled")));
            this.m_barItem_Target_Collapse.ID = "ToolbarZielkatalogAllesZuklappen";
            this.m_barItem_Target_Collapse.ImageIndex = ((int)(resources.GetObject("m_barItem_Target_Collapse.ImageIndex")));
            this.m_barItem_Target_Collapse.IsRecentlyUsedItem = ((bool)(resources.GetObject("m_barItem_Target_Collapse.IsRecentlyUsedItem")));
            this.m_barItem_Target_Collapse.PaintStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.PaintStyle)(resources.GetObject("m_barItem_Target_Collapse.PaintStyle")));
            this.m_barItem_Target_Collapse.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("m_barItem_Target_Collapse.Shortcut")));
            this.m_barItem_Target_Collapse.ShortcutText = resources.GetString("m_barItem_Target_Collapse.ShortcutText");
            this.m_barItem_Target_Collapse.Text = resources.GetString("m_barItem_Target_Collapse.Text");
            this.m_barItem_Target_Collapse.Tooltip = resources.GetString("m_barItem_Target_Collapse.Tooltip");
            this.m_barItem_Target_Collapse.Visible = ((bool)(resources.GetObject("m_barItem_Target_Collapse.Visible")));
            // 
            // m_DockingClientPanel
            // 
            this.m_DockingClientPanel.AccessibleDescription = resources.GetString("m_DockingClientPanel.AccessibleDescription");
            this.m_DockingClientPanel.AccessibleName = resources.GetString("m_DockingClientPanel.AccessibleName");
            this.m_DockingClientPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_DockingClientPanel.Anchor")));
            this.m_DockingClientPanel.AutoScroll = ((bool)(resources.GetObject("m_DockingClientPanel.AutoScroll")));
            this.m_DockingClientPanel.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("m_DockingClientPanel.AutoScrollMargin")));
            this.m_DockingClientPanel.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("m_DockingClientPanel.AutoScrollMinSize")));
            this.m_DockingClientPanel.BackColor = System.Drawing.SystemColors.Control;
            this.m_DockingClientPanel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_DockingClientPanel.BackgroundImage")));
            this.m_DockingClientPanel.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.m_DockingClientPanel.Controls.Add(this.m_Panel_ConnectionList);
            this.m_DockingClientPanel.Controls.Add(this.m_Label_Connections);
            this.m_DockingClientPanel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_DockingClientPanel.Dock")));
            this.m_DockingClientPanel.Enabled = ((bool)(resources.GetObject("m_DockingClientPanel.Enabled")));
            this.m_DockingClientPanel.Font = ((System.Drawing.Font)(resources.GetObject("m_DockingClientPanel.Font")));
            this.m_HelpProvider.SetHelpKeyword(this.m_DockingClientPanel, resources.GetString("m_DockingClientPanel.HelpKeyword"));
            this.m_HelpProvider.SetHelpNavigator(this.m_DockingClientPanel, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("m_DockingClientPanel.HelpNavigator"))));
            this.m_HelpProvider.SetHelpString(this.m_DockingClientPanel, resources.GetString("m_DockingClientPanel.HelpString"));
            this.m_DockingClientPanel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_DockingClientPanel.ImeMode")));
            this.m_DockingClientPanel.Location = ((System.Drawing.Point)(resources.GetObject("m_DockingClientPanel.Location")));
            this.m_DockingClientPanel.Name = "m_DockingClientPanel";
            this.m_DockingClientPanel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_DockingClientPanel.RightToLeft")));
            this.m_HelpProvider.SetShowHelp(this.m_DockingClientPanel, ((bool)(resources.GetObject("m_DockingClientPanel.ShowHelp"))));
            this.m_DockingClientPanel.Size = ((System.Drawing.Size)(resources.GetObject("m_DockingClientPanel.Size")));
            this.m_DockingClientPanel.SizeToFit = true;
            this.m_DockingClientPanel.TabIndex = ((int)(resources.GetObject("m_DockingClientPanel.TabIndex")));
            this.m_DockingClientPanel.Text = resources.GetString("m_DockingClientPanel.Text");
            this.m_ToolTip.SetToolTip(this.m_DockingClientPanel, resources.GetString("m_DockingClientPanel.ToolTip"));
            this.m_DockingClientPanel.Visible = ((bool)(resources.GetObject("m_DockingClientPanel.Visible")));
            // 
            // m_Panel_ConnectionList
            // 
            this.m_Panel_ConnectionList.AccessibleDescription = resources.GetString("m_Panel_ConnectionList.AccessibleDescription");
            this.m_Panel_ConnectionList.AccessibleName = resources.GetString("m_Panel_ConnectionList.AccessibleName");
            this.m_Panel_ConnectionList.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_Panel_ConnectionList.Anchor")));
            this.m_Panel_ConnectionList.AutoScroll = ((bool)(resources.GetObject("m_Panel_ConnectionList.AutoScroll")));
            this.m_Panel_ConnectionList.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("m_Panel_ConnectionList.AutoScrollMargin")));
            this.m_Panel_ConnectionList.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("m_Panel_ConnectionList.AutoScrollMinSize")));
            this.m_Panel_ConnectionList.BackColor = System.Drawing.SystemColors.Window;
            this.m_Panel_ConnectionList.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_Panel_ConnectionList.BackgroundImage")));
            this.m_Panel_ConnectionList.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_Panel_ConnectionList.Controls.Add(this.m_GridControl_Connections);
            this.m_Panel_ConnectionList.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_Panel_ConnectionList.Dock")));
            this.m_Panel_ConnectionList.Enabled = ((bool)(resources.GetObject("m_Panel_ConnectionList.Enabled")));
            this.m_Panel_ConnectionList.Font = ((System.Drawing.Font)(resources.GetObject("m_Panel_ConnectionList.Font")));
            this.m_HelpProvider.SetHelpKeyword(this.m_Panel_ConnectionList, resources.GetString("m_Panel_ConnectionList.HelpKeyword"));
            this.m_HelpProvider.SetHelpNavigator(this.m_Panel_ConnectionList, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("m_Panel_ConnectionList.HelpNavigator"))));
            this.m_HelpProvider.SetHelpString(this.m_Panel_ConnectionList, resources.GetString("m_Panel_ConnectionList.HelpString"));
            this.m_Panel_ConnectionList.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_Panel_ConnectionList.ImeMode")));
            this.m_Panel_ConnectionList.Location = ((System.Drawing.Point)(resources.GetObject("m_Panel_ConnectionList.Location")));
            this.m_Panel_ConnectionList.Name = "m_Panel_ConnectionList";
            this.m_Panel_ConnectionList.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_Panel_ConnectionList.RightToLeft")));
            this.m_HelpProvider.SetShowHelp(this.m_Panel_ConnectionList, ((bool)(resources.GetObject("m_Panel_ConnectionList.ShowHelp"))));
            this.m_Panel_ConnectionList.Size = ((System.Drawing.Size)(resources.GetObject("m_Panel_ConnectionList.Size")));
            this.m_Panel_ConnectionList.TabIndex = ((int)(resources.GetObject("m_Panel_ConnectionList.TabIndex")));
            this.m_Panel_ConnectionList.Text = resources.GetString("m_Panel_ConnectionList.Text");
            this.m_ToolTip.SetToolTip(this.m_Panel_ConnectionList, resources.GetString("m_Panel_ConnectionList.ToolTip"));
            this.m_Panel_ConnectionList.Visible = ((bool)(resources.GetObject("m_Panel_ConnectionList.Visible")));
            // 
            // m_GridControl_Connections
            // 
            this.m_GridControl_Connections.AccessibleDescription = resources.GetString("m_GridControl_Connections.AccessibleDescription");
            this.m_GridControl_Connections.AccessibleName = resources.GetString("m_GridControl_Connections.AccessibleName");
            this.m_GridControl_Connections.ActivateCurrentCellBehavior = Syncfusion.Windows.Forms.Grid.GridCellActivateAction.None;
            this.m_GridControl_Connections.AllowSelection = Syncfusion.Windows.Forms.Grid.GridSelectionFlags.AlphaBlend;
            this.m_GridControl_Connections.AlphaBlendSelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.m_GridControl_Connections.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_GridControl_Connections.Anchor")));
            this.m_GridControl_Connections.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_GridControl_Connections.BackgroundImage")));
            this.m_GridControl_Connections.ColCount = 5;
            this.m_GridControl_Connections.ColWidths = ((Syncfusion.Windows.Forms.Grid.GridModelRowColSizeIndexer)(resources.GetObject("m_GridControl_Connections.ColWidths")));
            this.m_GridControl_Connections.ControllerOptions = ((Syncfusion.Windows.Forms.Grid.GridControllerOptions)((Syncfusion.Windows.Forms.Grid.GridControllerOptions.ClickCells
                        | Syncfusion.Windows.Forms.Grid.GridControllerOptions.SelectCurrentCell)));
            this.m_GridControl_Connections.Data = ((Syncfusion.Windows.Forms.Grid.GridData)(resources.GetObject("m_GridControl_Connections.Data")));
            this.m_GridControl_Connections.DefaultColWidth = 150;
            this.m_GridControl_Connections.DefaultRowHeight = 18;
            this.m_GridControl_Connections.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_GridControl_Connections.Dock")));
            this.m_GridControl_Connections.DragSelectedCellsMouseButtonsMask = System.Windows.Forms.MouseButtons.None;
            this.m_GridControl_Connections.Enabled = ((bool)(resources.GetObject("m_GridControl_Connections.Enabled")));
            this.m_GridControl_Connections.EnterKeyBehavior = Syncfusion.Windows.Forms.Grid.GridDirectionType.None;
            this.m_GridControl_Connections.Font = ((System.Drawing.Font)(resources.GetObject("m_GridControl_Connections.Font")));
            this.m_HelpProvider.SetHelpKeyword(this.m_GridControl_Connections, resources.GetString("m_GridControl_Connections.HelpKeyword"));
            this.m_HelpProvider.SetHelpNavigator(this.m_GridControl_Connections, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("m_GridControl_Connections.HelpNavigator"))));
            this.m_HelpProvider.SetHelpString(this.m_GridControl_Connections, resources.GetString("m_GridControl_Connections.HelpString"));
            this.m_GridControl_Connections.HideCols = ((Syncfusion.Windows.Forms.Grid.GridModelHideRowColsIndexer)(resources.GetObject("m_GridControl_Connections.HideCols")));
            this.m_GridControl_Connections.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_GridControl_Connections.ImeMode")));
            this.m_GridControl_Connections.Location = ((System.Drawing.Point)(resources.GetObject("m_GridControl_Connections.Location")));
            this.m_GridControl_Connections.MinResizeColSize = 50;
            this.m_GridControl_Connections.Name = "m_GridControl_Connections";
            this.m_GridControl_Connections.NumberedColHeaders = false;
            this.m_GridControl_Connections.NumberedRowHeaders = false;
            this.m_GridControl_Connections.Properties.BackgroundColor = System.Drawing.SystemColors.Window;
            this.m_GridControl_Connections.Properties.MarkColHeader = false;
            this.m_GridControl_Connections.Properties.MarkRowHeader = false;
            this.m_GridControl_Connections.ReadOnly = true;
            this.m_GridControl_Connections.RefreshCurrentCellBehavior = Syncfusion.Windows.Forms.Grid.GridRefreshCurrentCellBehavior.None;
            this.m_GridControl_Connections.ResizeColsBehavior = ((Syncfusion.Windows.Forms.Grid.GridResizeCellsBehavior)((((Syncfusion.Windows.Forms.Grid.GridResizeCellsBehavior.OutlineHeaders | Syncfusion.Windows.Forms.Grid.GridResizeCellsBehavior.InsideGrid)
                        | Syncfusion.Windows.Forms.Grid.GridResizeCellsBehavior.AllowDragOutside)
                        | Syncfusion.Windows.Forms.Grid.GridResizeCellsBehavior.IgnoreHeaders)));
            this.m_GridControl_Connections.ResizeRowsBehavior = Syncfusion.Windows.Forms.Grid.GridResizeCellsBehavior.None;
            this.m_GridControl_Connections.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_GridControl_Connections.RightToLeft")));
            this.m_GridControl_Connections.RowCount = 0;
            this.m_GridControl_Connections.SelectCellsMouseButtonsMask = System.Windows.Forms.MouseButtons.None;
            this.m_GridControl_Connections.ShowCurrentCellBorderBehavior = Syncfusion.Windows.Forms.Grid.GridShowCurrentCellBorder.AlwaysVisible;
            this.m_HelpProvider.SetShowHelp(this.m_GridControl_Connections, ((bool)(resources.GetObject("m_GridControl_Connections.ShowHelp"))));
            this.m_GridControl_Connections.Size = new System.Drawing.Size(346, 334);
            this.m_GridControl_Connections.TabIndex = ((int)(resources.GetObject("m_GridControl_Connections.TabIndex")));
            gridStyleInfo2.BaseStyle = "Standard";
            gridStyleInfo2.CellAppearance = Syncfusion.Windows.Forms.Grid.GridCellAppearance.Flat;
            gridStyleInfo2.Clickable = true;
            gridStyleInfo2.ReadOnly = true;
            gridStyleInfo2.ShowButtons = Syncfusion.Windows.Forms.Grid.GridShowButtons.Show;
            gridStyleInfo2.VerticalAlignment = Syncfusion.Windows.Forms.Grid.GridVerticalAlignment.Middle;
            gridStyleInfo2.VerticalScrollbar = true;
            gridStyleInfo2.WrapText = false;
            this.m_GridControl_Connections.TableStyle = gridStyleInfo2;
            this.m_GridControl_Connections.Text = resources.GetString("m_GridControl_Connections.Text");
            this.m_ToolTip.SetToolTip(this.m_GridControl_Connections, resources.GetString("m_GridControl_Connections.ToolTip"));
            this.m_GridControl_Connections.Visible = ((bool)(resources.GetObject("m_GridControl_Connections.Visible")));
            // 
            // m_Label_Connections
            // 
            this.m_Label_Connections.AccessibleDescription = resources.GetString("m_Label_Connections.AccessibleDescription");
            this.m_Label_Connections.AccessibleName = resources.GetString("m_Label_Connections.AccessibleName");
            this.m_Label_Connections.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_Label_Connections.Anchor")));
            this.m_Label_Connections.AutoSize = ((bool)(resources.GetObject("m_Label_Connections.AutoSize")));
            this.m_Label_Connections.BackColor = System.Drawing.SystemColors.Control;
            this.m_Label_Connections.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_Label_Connections.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_Label_Connections.Dock")));
            this.m_Label_Connections.Enabled = ((bool)(resources.GetObject("m_Label_Connections.Enabled")));
            this.m_Label_Connections.Font = ((System.Drawing.Font)(resources.GetObject("m_Label_Connections.Font")));
            this.m_HelpProvider.SetHelpKeyword(this.m_Label_Connections, resources.GetString("m_Label_Connections.HelpKeyword"));
            this.m_HelpProvider.SetHelpNavigator(this.m_Label_Connections, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("m_Label_Connections.HelpNavigator"))));
            this.m_HelpProvider.SetHelpString(this.m_Label_Connections, resources.GetString("m_Label_Connections.HelpString"));
            this.m_Label_Connections.Image = ((System.Drawing.Image)(resources.GetObject("m_Label_Connections.Image")));
            this.m_Label_Connections.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_Label_Connections.ImageAlign")));
            this.m_Label_Connections.ImageIndex = ((int)(resources.GetObject("m_Label_Connections.ImageIndex")));
            this.m_Label_Connections.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_Label_Connections.ImeMode")));
            this.m_Label_Connections.Location = ((System.Drawing.Point)(resources.GetObject("m_Label_Connections.Location")));
            this.m_Label_Connections.Name = "m_Label_Connections";
            this.m_Label_Connections.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_Label_Connections.RightToLeft")));
            this.m_HelpProvider.SetShowHelp(this.m_Label_Connections, ((bool)(resources.GetObject("m_Label_Connections.ShowHelp"))));
            this.m_Label_Connections.Size = ((System.Drawing.Size)(resources.GetObject("m_Label_Connections.Size")));
            this.m_Label_Connections.TabIndex = ((int)(resources.GetObject("m_Label_Connections.TabIndex")));
            this.m_Label_Connections.Text = resources.GetString("m_Label_Connections.Text");
            this.m_Label_Connections.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_Label_Connections.TextAlign")));
            this.m_ToolTip.SetToolTip(this.m_Label_Connections, resources.GetString("m_Label_Connections.ToolTip"));
            this.m_Label_Connections.Visible = ((bool)(resources.GetObject("m_Label_Connections.Visible")));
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
            this.m_FrameManager.Categories.Add(resources.GetString("resource4"));
            this.m_FrameManager.Categories.Add(resources.GetString("resource5"));
            this.m_FrameManager.CurrentBaseFormType = "System.Windows.Forms.Form";
            this.m_FrameManager.EnableCustomizing = ((bool)(resources.GetObject("m_FrameManager.EnableCustomizing")));
            this.m_FrameManager.ExpandPartialMenusAfterDelay = ((bool)(resources.GetObject("m_FrameManager.ExpandPartialMenusAfterDelay")));
            this.m_FrameManager.Form = this;
            this.m_FrameManager.FormName = resources.GetString("m_FrameManager.FormName");
            this.m_FrameManager.ImageList = null;
            this.m_FrameManager.Items.AddRange(new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem[] {
            this.m_BarItem_Cut,
            this.m_BarItem_Copy,
            this.m_BarItem_NoFilter,
            this.m_BarItem_Paste,
            this.m_BarItem_Delete,
            this.m_BarItem_Rangiert,
            this.m_BarItem_Rename,
            this.m_BarItem_Publiziert,
            this.m_BarItem_NichtRangiert,
            this.m_ParentBarItem_View_Filter,
            this.m_BarItem_View_Stationsexplorer,
            this.m_BarItem_View_Eigenschaftenfenster,
            this.m_BarItem_View_Quellkatalog,
            this.m_BarItem_View_Zielkatalog,
            this.m_ComboBox_ToolBar_Filter,
            this.m_BarItem_Insert_LGroup,
            this.m_BarItem_RestoreDockings,
            this.m_BarItem_Complete,
            this.m_BarItem_Insert_LGroup_C,
            this.m_BarItem_Insert_IR_Group_C,
            this.m_BarItem_Insert_IR_Group,
            this.m_BarItem_Insert_Source,
            this.m_BarItem_Insert_Target,
            this.m_barItem_View_Expertnmodus});
            this.m_FrameManager.LargeIcons = ((bool)(resources.GetObject("m_FrameManager.LargeIcons")));
            this.m_FrameManager.LargeImageList = null;
            this.m_FrameManager.PartialMenusResetDelay = ((int)(resources.GetObject("m_FrameManager.PartialMenusResetDelay")));
            this.m_FrameManager.ResetCustomization = false;
            this.m_FrameManager.ShowItemsInCustomizationDialog = ((bool)(resources.GetObject("m_FrameManager.ShowItemsInCustomizationDialog")));
            this.m_FrameManager.UsePartialMenus = ((bool)(resources.GetObject("m_FrameManager.UsePartialMenus")));
            // 
            // m_BarItem_Cut
            // 
            this.m_BarItem_Cut.CategoryIndex = 0;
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
            // 
            // m_BarItem_Copy
            // 
            this.m_BarItem_Copy.CategoryIndex = 0;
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
            // m_BarItem_NoFilter
            // 
            this.m_BarItem_NoFilter.CategoryIndex = 3;
            this.m_BarItem_NoFilter.Checked = true;
            this.m_BarItem_NoFilter.Enabled = ((bool)(resources.GetObject("m_BarItem_NoFilter.Enabled")));
            this.m_BarItem_NoFilter.ID = "MenuAnsichtFilterKeinFilter";
            this.m_BarItem_NoFilter.ImageIndex = ((int)(resources.GetObject("m_BarItem_NoFilter.ImageIndex")));
            this.m_BarItem_NoFilter.IsRecentlyUsedItem = ((bool)(resources.GetObject("m_BarItem_NoFilter.IsRecentlyUsedItem")));
            this.m_BarItem_NoFilter.PaintStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.PaintStyle)(resources.GetObject("m_BarItem_NoFilter.PaintStyle")));
            this.m_BarItem_NoFilter.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("m_BarItem_NoFilter.Shortcut")));
            this.m_BarItem_NoFilter.ShortcutText = resources.GetString("m_BarItem_NoFilter.ShortcutText");
            this.m_BarItem_NoFilter.Text = resources.GetString("m_BarItem_NoFilter.Text");
            this.m_BarItem_NoFilter.Tooltip = resources.GetString("m_BarItem_NoFilter.Tooltip");
            this.m_BarItem_NoFilter.Visible = ((bool)(resources.GetObject("m_BarItem_NoFilter.Visible")));
            this.m_BarItem_NoFilter.Click += new System.EventHandler(this.On_Filter_Selected);
            // 
            // m_BarItem_Paste
            // 
            this.m_BarItem_Paste.CategoryIndex = 0;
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
            // 
            // m_BarItem_Delete
            // 
            this.m_BarItem_Delete.CategoryIndex = 0;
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
            // m_BarItem_Rangiert
            // 
            this.m_BarItem_Rangiert.CategoryIndex = 3;
            this.m_BarItem_Rangiert.Enabled = ((bool)(resources.GetObject("m_BarItem_Rangiert.Enabled")));
            this.m_BarItem_Rangiert.ID = "MenuAnsichtFilterVollstaendigeVerknuepfungen";
            this.m_BarItem_Rangiert.ImageIndex = ((int)(resources.GetObject("m_BarItem_Rangiert.ImageIndex")));
            this.m_BarItem_Rangiert.IsRecentlyUsedItem = ((bool)(resources.GetObject("m_BarItem_Rangiert.IsRecentlyUsedItem")));
            this.m_BarItem_Rangiert.PaintStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.PaintStyle)(resources.GetObject("m_BarItem_Rangiert.PaintStyle")));
            this.m_BarItem_Rangiert.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("m_BarItem_Rangiert.Shortcut")));
            this.m_BarItem_Rangiert.ShortcutText = resources.GetString("m_BarItem_Rangiert.ShortcutText");
            this.m_BarItem_Rangiert.Text = resources.GetString("m_BarItem_Rangiert.Text");
            this.m_BarItem_Rangiert.Tooltip = resources.GetString("m_BarItem_Rangiert.Tooltip");
            this.m_BarItem_Rangiert.Visible = ((bool)(resources.GetObject("m_BarItem_Rangiert.Visible")));
            this.m_BarItem_Rangiert.Click += new System.EventHandler(this.On_Filter_Selected);
            // 
            // m_BarItem_Rename
            // 
            this.m_BarItem_Rename.CategoryIndex = 0;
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
            // m_BarItem_Publiziert
            // 
            this.m_BarItem_Publiziert.CategoryIndex = 3;
            this.m_BarItem_Publiziert.Enabled = ((bool)(resources.GetObject("m_BarItem_Publiziert.Enabled")));
            this.m_BarItem_Publiziert.ID = "MenuAnsichtFilterVerknuepfungenOhneZiel";
            this.m_BarItem_Publiziert.ImageIndex = ((int)(resources.GetObject("m_BarItem_Publiziert.ImageIndex")));
            this.m_BarItem_Publiziert.IsRecentlyUsedItem = ((bool)(resources.GetObject("m_BarItem_Publiziert.IsRecentlyUsedItem")));
            this.m_BarItem_Publiziert.PaintStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.PaintStyle)(resources.GetObject("m_BarItem_Publiziert.PaintStyle")));
            this.m_BarItem_Publiziert.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("m_BarItem_Publiziert.Shortcut")));
            this.m_BarItem_Publiziert.ShortcutText = resources.GetString("m_BarItem_Publiziert.ShortcutText");
            this.m_BarItem_Publiziert.Text = resources.GetString("m_BarItem_Publiziert.Text");
            this.m_BarItem_Publiziert.Tooltip = resources.GetString("m_BarItem_Publiziert.Tooltip");
            this.m_BarItem_Publiziert.Visible = ((bool)(resources.GetObject("m_BarItem_Publiziert.Visible")));
            this.m_BarItem_Publiziert.Click += new System.EventHandler(this.On_Filter_Selected);
            // 
            // m_BarItem_NichtRangiert
            // 
            this.m_BarItem_NichtRangiert.CategoryIndex = 3;
            this.m_BarItem_NichtRangiert.Enabled = ((bool)(resources.GetObject("m_BarItem_NichtRangiert.Enabled")));
            this.m_BarItem_NichtRangiert.ID = "MenuAnsichtFilterVerknuepfungenOhneQuelle";
            this.m_BarItem_NichtRangiert.ImageIndex = ((int)(resources.GetObject("m_BarItem_NichtRangiert.ImageIndex")));
            this.m_BarItem_NichtRangiert.IsRecentlyUsedItem = ((bool)(resources.GetObject("m_BarItem_NichtRangiert.IsRecentlyUsedItem")));
            this.m_BarItem_NichtRangiert.PaintStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.PaintStyle)(resources.GetObject("m_BarItem_NichtRangiert.PaintStyle")));
            this.m_BarItem_NichtRangiert.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("m_BarItem_NichtRangiert.Shortcut")));
            this.m_BarItem_NichtRangiert.ShortcutText = resources.GetString("m_BarItem_NichtRangiert.ShortcutText");
            this.m_BarItem_NichtRangiert.Text = resources.GetString("m_BarItem_NichtRangiert.Text");
            this.m_BarItem_NichtRangiert.Tooltip = resources.GetString("m_BarItem_NichtRangiert.Tooltip");
            this.m_BarItem_NichtRangiert.Visible = ((bool)(resources.GetObject("m_BarItem_NichtRangiert.Visible")));
            this.m_BarItem_NichtRangiert.Click += new System.EventHandler(this.On_Filter_Selected);
            // 
            // m_ParentBarItem_View_Filter
            // 
            this.m_ParentBarItem_View_Filter.CategoryIndex = 1;
            this.m_ParentBarItem_View_Filter.CloseOnClick = ((bool)(resources.GetObject("m_ParentBarItem_View_Filter.CloseOnClick")));
            this.m_ParentBarItem_View_Filter.Enabled = ((bool)(resources.GetObject("m_ParentBarItem_View_Filter.Enabled")));
            this.m_ParentBarItem_View_Filter.ID = "Filter";
            this.m_ParentBarItem_View_Filter.ImageIndex = ((int)(resources.GetObject("m_ParentBarItem_View_Filter.ImageIndex")));
            this.m_ParentBarItem_View_Filter.IsRecentlyUsedItem = ((bool)(resources.GetObject("m_ParentBarItem_View_Filter.IsRecentlyUsedItem")));
            this.m_ParentBarItem_View_Filter.PaintStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.PaintStyle)(resources.GetObject("m_ParentBarItem_View_Filter.PaintStyle")));
            this.m_ParentBarItem_View_Filter.ParentStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItemStyle)(resources.GetObject("m_ParentBarItem_View_Filter.ParentStyle")));
            this.m_ParentBarItem_View_Filter.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("m_ParentBarItem_View_Filter.Shortcut")));
            this.m_ParentBarItem_View_Filter.ShortcutText = resources.GetString("m_ParentBarItem_View_Filter.ShortcutText");
            this.m_ParentBarItem_View_Filter.Text = resources.GetString("m_ParentBarItem_View_Filter.Text");
            this.m_ParentBarItem_View_Filter.Tooltip = resources.GetString("m_ParentBarItem_View_Filter.Tooltip");
            this.m_ParentBarItem_View_Filter.UsePartialMenus = ((bool)(resources.GetObject("m_ParentBarItem_View_Filter.UsePartialMenus")));
            this.m_ParentBarItem_View_Filter.Visible = ((bool)(resources.GetObject("m_ParentBarItem_View_Filter.Visible")));
            // 
            // m_BarItem_View_Stationsexplorer
            // 
            this.m_BarItem_View_Stationsexplorer.CategoryIndex = 1;
            this.m_BarItem_View_Stationsexplorer.Checked = true;
            this.m_BarItem_View_Stationsexplorer.Enabled = ((bool)(resources.GetObject("m_BarItem_View_Stationsexplorer.Enabled")));
            this.m_BarItem_View_Stationsexplorer.ID = "MenuAnsichtAnwendungen";
            this.m_BarItem_View_Stationsexplorer.ImageIndex = ((int)(resources.GetObject("m_BarItem_View_Stationsexplorer.ImageIndex")));
            this.m_BarItem_View_Stationsexplorer.IsRecentlyUsedItem = ((bool)(resources.GetObject("m_BarItem_View_Stationsexplorer.IsRecentlyUsedItem")));
            this.m_BarItem_View_Stationsexplorer.PaintStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.PaintStyle)(resources.GetObject("m_BarItem_View_Stationsexplorer.PaintStyle")));
            this.m_BarItem_View_Stationsexplorer.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("m_BarItem_View_Stationsexplorer.Shortcut")));
            this.m_BarItem_View_Stationsexplorer.ShortcutText = resources.GetString("m_BarItem_View_Stationsexplorer.ShortcutText");
            this.m_BarItem_View_Stationsexplorer.Tag = "";
            this.m_BarItem_View_Stationsexplorer.Text = resources.GetString("m_BarItem_View_Stationsexplorer.Text");
            this.m_BarItem_View_Stationsexplorer.Tooltip = resources.GetString("m_BarItem_View_Stationsexplorer.Tooltip");
            this.m_BarItem_View_Stationsexplorer.Visible = ((bool)(resources.GetObject("m_BarItem_View_Stationsexplorer.Visible")));
            this.m_BarItem_View_Stationsexplorer.Click += new System.EventHandler(this.OnViewSideBarHide_Click);
            // 
            // m_BarItem_View_Eigenschaftenfenster
            // 
            this.m_BarItem_View_Eigenschaftenfenster.CategoryIndex = 1;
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
            // m_BarItem_View_Quellkatalog
            // 
            this.m_BarItem_View_Quellkatalog.CategoryIndex = 1;
            this.m_BarItem_View_Quellkatalog.Checked = true;
            this.m_BarItem_View_Quellkatalog.Enabled = ((bool)(resources.GetObject("m_BarItem_View_Quellkatalog.Enabled")));
            this.m_BarItem_View_Quellkatalog.ID = "MenuAnsichtQuellkatalog";
            this.m_BarItem_View_Quellkatalog.ImageIndex = ((int)(resources.GetObject("m_BarItem_View_Quellkatalog.ImageIndex")));
            this.m_BarItem_View_Quellkatalog.IsRecentlyUsedItem = ((bool)(resources.GetObject("m_BarItem_View_Quellkatalog.IsRecentlyUsedItem")));
            this.m_BarItem_View_Quellkatalog.PaintStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.PaintStyle)(resources.GetObject("m_BarItem_View_Quellkatalog.PaintStyle")));
            this.m_BarItem_View_Quellkatalog.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("m_BarItem_View_Quellkatalog.Shortcut")));
            this.m_BarItem_View_Quellkatalog.ShortcutText = resources.GetString("m_BarItem_View_Quellkatalog.ShortcutText");
            this.m_BarItem_View_Quellkatalog.Text = resources.GetString("m_BarItem_View_Quellkatalog.Text");
            this.m_BarItem_View_Quellkatalog.Tooltip = resources.GetString("m_BarItem_View_Quellkatalog.Tooltip");
            this.m_BarItem_View_Quellkatalog.Visible = ((bool)(resources.GetObject("m_BarItem_View_Quellkatalog.Visible")));
            this.m_BarItem_View_Quellkatalog.Click += new System.EventHandler(this.OnViewSideBarHide_Click);
            // 
            // m_BarItem_View_Zielkatalog
            // 
            this.m_BarItem_View_Zielkatalog.CategoryIndex = 1;
            this.m_BarItem_View_Zielkatalog.Checked = true;
            this.m_BarItem_View_Zielkatalog.Enabled = ((bool)(resources.GetObject("m_BarItem_View_Zielkatalog.Enabled")));
            this.m_BarItem_View_Zielkatalog.ID = "MenuAnsichtZielkatalog";
            this.m_BarItem_View_Zielkatalog.ImageIndex = ((int)(resources.GetObject("m_BarItem_View_Zielkatalog.ImageIndex")));
            this.m_BarItem_View_Zielkatalog.IsRecentlyUsedItem = ((bool)(resources.GetObject("m_BarItem_View_Zielkatalog.IsRecentlyUsedItem")));
            this.m_BarItem_View_Zielkatalog.PaintStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.PaintStyle)(resources.GetObject("m_BarItem_View_Zielkatalog.PaintStyle")));
            this.m_BarItem_View_Zielkatalog.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("m_BarItem_View_Zielkatalog.Shortcut")));
            this.m_BarItem_View_Zielkatalog.ShortcutText = resources.GetString("m_BarItem_View_Zielkatalog.ShortcutText");
            this.m_BarItem_View_Zielkatalog.Text = resources.GetString("m_BarItem_View_Zielkatalog.Text");
            this.m_BarItem_View_Zielkatalog.Tooltip = resources.GetString("m_BarItem_View_Zielkatalog.Tooltip");
            this.m_BarItem_View_Zielkatalog.Visible = ((bool)(resources.GetObject("m_BarItem_View_Zielkatalog.Visible")));
            this.m_BarItem_View_Zielkatalog.Click += new System.EventHandler(this.OnViewSideBarHide_Click);
            // 
            // m_ComboBox_ToolBar_Filter
            // 
            this.m_ComboBox_ToolBar_Filter.CategoryIndex = 4;
            this.m_ComboBox_ToolBar_Filter.Editable = false;
            this.m_ComboBox_ToolBar_Filter.Enabled = ((bool)(resources.GetObject("m_ComboBox_ToolBar_Filter.Enabled")));
            this.m_ComboBox_ToolBar_Filter.ID = "ComboBoxFilter";
            this.m_ComboBox_ToolBar_Filter.ImageIndex = ((int)(resources.GetObject("m_ComboBox_ToolBar_Filter.ImageIndex")));
            this.m_ComboBox_ToolBar_Filter.IsRecentlyUsedItem = ((bool)(resources.GetObject("m_ComboBox_ToolBar_Filter.IsRecentlyUsedItem")));
            this.m_ComboBox_ToolBar_Filter.MinWidth = ((int)(resources.GetObject("m_ComboBox_ToolBar_Filter.MinWidth")));
            this.m_ComboBox_ToolBar_Filter.PaintStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.PaintStyle)(resources.GetObject("m_ComboBox_ToolBar_Filter.PaintStyle")));
            this.m_ComboBox_ToolBar_Filter.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("m_ComboBox_ToolBar_Filter.Shortcut")));
            this.m_ComboBox_ToolBar_Filter.ShortcutText = resources.GetString("m_ComboBox_ToolBar_Filter.ShortcutText");
            this.m_ComboBox_ToolBar_Filter.Text = resources.GetString("m_ComboBox_ToolBar_Filter.Text");
            this.m_ComboBox_ToolBar_Filter.Tooltip = resources.GetString("m_ComboBox_ToolBar_Filter.Tooltip");
            this.m_ComboBox_ToolBar_Filter.Visible = ((bool)(resources.GetObject("m_ComboBox_ToolBar_Filter.Visible")));
            this.m_ComboBox_ToolBar_Filter.Click += new System.EventHandler(this.On_Filter_Selected);
            // 
            // m_BarItem_Insert_LGroup
            // 
            this.m_BarItem_Insert_LGroup.CategoryIndex = 2;
            this.m_BarItem_Insert_LGroup.Enabled = ((bool)(resources.GetObject("m_BarItem_Insert_LGroup.Enabled")));
            this.m_BarItem_Insert_LGroup.ID = "MenuEinfuegenGSEAnwendung";
            this.m_BarItem_Insert_LGroup.ImageIndex = ((int)(resources.GetObject("m_BarItem_Insert_LGroup.ImageIndex")));
            this.m_BarItem_Insert_LGroup.IsRecentlyUsedItem = ((bool)(resources.GetObject("m_BarItem_Insert_LGroup.IsRecentlyUsedItem")));
            this.m_BarItem_Insert_LGroup.PaintStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.PaintStyle)(resources.GetObject("m_BarItem_Insert_LGroup.PaintStyle")));
            this.m_BarItem_Insert_LGroup.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("m_BarItem_Insert_LGroup.Shortcut")));
            this.m_BarItem_Insert_LGroup.ShortcutText = resources.GetString("m_BarItem_Insert_LGroup.ShortcutText");
            this.m_BarItem_Insert_LGroup.Text = resources.GetString("m_BarItem_Insert_LGroup.Text");
            this.m_BarItem_Insert_LGroup.Tooltip = resources.GetString("m_BarItem_Insert_LGroup.Tooltip");
            this.m_BarItem_Insert_LGroup.Visible = ((bool)(resources.GetObject("m_BarItem_Insert_LGroup.Visible")));
            this.m_BarItem_Insert_LGroup.Click += new System.EventHandler(this.On_Insert_GooseApplication);
            // 
            // m_BarItem_RestoreDockings
            // 
            this.m_BarItem_RestoreDockings.CategoryIndex = 1;
            this.m_BarItem_RestoreDockings.Enabled = ((bool)(resources.GetObject("m_BarItem_RestoreDockings.Enabled")));
            this.m_BarItem_RestoreDockings.ID = "MenuAnsichtStandardWiederherstellen";
            this.m_BarItem_RestoreDockings.ImageIndex = ((int)(resources.GetObject("m_BarItem_RestoreDockings.ImageIndex")));
            this.m_BarItem_RestoreDockings.IsRecentlyUsedItem = ((bool)(resources.GetObject("m_BarItem_RestoreDockings.IsRecentlyUsedItem")));
            this.m_BarItem_RestoreDockings.PaintStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.PaintStyle)(resources.GetObject("m_BarItem_RestoreDockings.PaintStyle")));
            this.m_BarItem_RestoreDockings.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("m_BarItem_RestoreDockings.Shortcut")));
            this.m_BarItem_RestoreDockings.ShortcutText = resources.GetString("m_BarItem_RestoreDockings.ShortcutText");
            this.m_BarItem_RestoreDockings.Text = resources.GetString("m_BarItem_RestoreDockings.Text");
            this.m_BarItem_RestoreDockings.Tooltip = resources.GetString("m_BarItem_RestoreDockings.Tooltip");
            this.m_BarItem_RestoreDockings.Visible = ((bool)(resources.GetObject("m_BarItem_RestoreDockings.Visible")));
            this.m_BarItem_RestoreDockings.Click += new System.EventHandler(this.On_RestoreDockings_Click);
            // 
            // m_BarItem_Complete
            // 
            this.m_BarItem_Complete.CategoryIndex = 0;
            this.m_BarItem_Complete.Enabled = ((bool)(resources.GetObject("m_BarItem_Complete.Enabled")));
            this.m_BarItem_Complete.ID = "MenuBearbeitenVervollstaendigen";
            this.m_BarItem_Complete.ImageIndex = ((int)(resources.GetObject("m_BarItem_Complete.ImageIndex")));
            this.m_BarItem_Complete.IsRecentlyUsedItem = ((bool)(resources.GetObject("m_BarItem_Complete.IsRecentlyUsedItem")));
            this.m_BarItem_Complete.PaintStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.PaintStyle)(resources.GetObject("m_BarItem_Complete.PaintStyle")));
            this.m_BarItem_Complete.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("m_BarItem_Complete.Shortcut")));
            this.m_BarItem_Complete.ShortcutText = resources.GetString("m_BarItem_Complete.ShortcutText");
            this.m_BarItem_Complete.Text = resources.GetString("m_BarItem_Complete.Text");
            this.m_BarItem_Complete.Tooltip = resources.GetString("m_BarItem_Complete.Tooltip");
            this.m_BarItem_Complete.Visible = ((bool)(resources.GetObject("m_BarItem_Complete.Visible")));
            // 
            // m_BarItem_Insert_LGroup_C
            // 
            this.m_BarItem_Insert_LGroup_C.CategoryIndex = 5;
            this.m_BarItem_Insert_LGroup_C.Enabled = ((bool)(resources.GetObject("m_BarItem_Insert_LGroup_C.Enabled")));
            this.m_BarItem_Insert_LGroup_C.ID = "MenuEinfuegenGSEAnwendungC";
            this.m_BarItem_Insert_LGroup_C.ImageIndex = ((int)(resources.GetObject("m_BarItem_Insert_LGroup_C.ImageIndex")));
            this.m_BarItem_Insert_LGroup_C.IsRecentlyUsedItem = ((bool)(resources.GetObject("m_BarItem_Insert_LGroup_C.IsRecentlyUsedItem")));
            this.m_BarItem_Insert_LGroup_C.PaintStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.PaintStyle)(resources.GetObject("m_BarItem_Insert_LGroup_C.PaintStyle")));
            this.m_BarItem_Insert_LGroup_C.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("m_BarItem_Insert_LGroup_C.Shortcut")));
            this.m_BarItem_Insert_LGroup_C.ShortcutText = resources.GetString("m_BarItem_Insert_LGroup_C.ShortcutText");
            this.m_BarItem_Insert_LGroup_C.Text = resources.GetString("m_BarItem_Insert_LGroup_C.Text");
            this.m_BarItem_Insert_LGroup_C.Tooltip = resources.GetString("m_BarItem_Insert_LGroup_C.Tooltip");
            this.m_BarItem_Insert_LGroup_C.Visible = ((bool)(resources.GetObject("m_BarItem_Insert_LGroup_C.Visible")));
            this.m_BarItem_Insert_LGroup_C.Click += new System.EventHandler(this.On_Insert_GooseApplication);
            // 
            // m_BarItem_Insert_IR_Group_C
            // 
            this.m_BarItem_Insert_IR_Group_C.CategoryIndex = 5;
            this.m_BarItem_Insert_IR_Group_C.Enabled = ((bool)(resources.GetObject("m_BarItem_Insert_IR_Group_C.Enabled")));
            this.m_BarItem_Insert_IR_Group_C.ID = "MenuEinfuegenIRAnwendungC";
            this.m_BarItem_Insert_IR_Group_C.ImageIndex = ((int)(resources.GetObject("m_BarItem_Insert_IR_Group_C.ImageIndex")));
            this.m_BarItem_Insert_IR_Group_C.IsRecentlyUsedItem = ((bool)(resources.GetObject("m_BarItem_Insert_IR_Group_C.IsRecentlyUsedItem")));
            this.m_BarItem_Insert_IR_Group_C.PaintStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.PaintStyle)(resources.GetObject("m_BarItem_Insert_IR_Group_C.PaintStyle")));
            this.m_BarItem_Insert_IR_Group_C.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("m_BarItem_Insert_IR_Group_C.Shortcut")));
            this.m_BarItem_Insert_IR_Group_C.ShortcutText = resources.GetString("m_BarItem_Insert_IR_Group_C.ShortcutText");
            this.m_BarItem_Insert_IR_Group_C.Text = resources.GetString("m_BarItem_Insert_IR_Group_C.Text");
            this.m_BarItem_Insert_IR_Group_C.Tooltip = resources.GetString("m_BarItem_Insert_IR_Group_C.Tooltip");
            this.m_BarItem_Insert_IR_Group_C.Visible = ((bool)(resources.GetObject("m_BarItem_Insert_IR_Group_C.Visible")));
            this.m_BarItem_Insert_IR_Group_C.Click += new System.EventHandler(this.On_Insert_IRApplication);
            // 
            // m_BarItem_Insert_IR_Group
            // 
            this.m_BarItem_Insert_IR_Group.CategoryIndex = 2;
            this.m_BarItem_Insert_IR_Group.Enabled = ((bool)(resources.GetObject("m_BarItem_Insert_IR_Group.Enabled")));
            this.m_BarItem_Insert_IR_Group.ID = "MenuEinfuegenIRAnwendung";
            this.m_BarItem_Insert_IR_Group.ImageIndex = ((int)(resources.GetObject("m_BarItem_Insert_IR_Group.ImageIndex")));
            this.m_BarItem_Insert_IR_Group.IsRecentlyUsedItem = ((bool)(resources.GetObject("m_BarItem_Insert_IR_Group.IsRecentlyUsedItem")));
            this.m_BarItem_Insert_IR_Group.PaintStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.PaintStyle)(resources.GetObject("m_BarItem_Insert_IR_Group.PaintStyle")));
            this.m_BarItem_Insert_IR_Group.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("m_BarItem_Insert_IR_Group.Shortcut")));
            this.m_BarItem_Insert_IR_Group.ShortcutText = resources.GetString("m_BarItem_Insert_IR_Group.ShortcutText");
            this.m_BarItem_Insert_IR_Group.Text = resources.GetString("m_BarItem_Insert_IR_Group.Text");
            this.m_BarItem_Insert_IR_Group.Tooltip = resources.GetString("m_BarItem_Insert_IR_Group.Tooltip");
            this.m_BarItem_Insert_IR_Group.Visible = ((bool)(resources.GetObject("m_BarItem_Insert_IR_Group.Visible")));
            this.m_BarItem_Insert_IR_Group.Click += new System.EventHandler(this.On_Insert_IRApplication);
            // 
            // m_BarItem_Insert_Source
            // 
            this.m_BarItem_Insert_Source.CategoryIndex = 2;
            this.m_BarItem_Insert_Source.Enabled = ((bool)(resources.GetObject("m_BarItem_Insert_Source.Enabled")));
            this.m_BarItem_Insert_Source.ID = "MenuEinfuegenQuelle";
            this.m_BarItem_Insert_Source.ImageIndex = ((int)(resources.GetObject("m_BarItem_Insert_Source.ImageIndex")));
            this.m_BarItem_Insert_Source.IsRecentlyUsedItem = ((bool)(resources.GetObject("m_BarItem_Insert_Source.IsRecentlyUsedItem")));
            this.m_BarItem_Insert_Source.PaintStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.PaintStyle)(resources.GetObject("m_BarItem_Insert_Source.PaintStyle")));
            this.m_BarItem_Insert_Source.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("m_BarItem_Insert_Source.Shortcut")));
            this.m_BarItem_Insert_Source.ShortcutText = resources.GetString("m_BarItem_Insert_Source.ShortcutText");
            this.m_BarItem_Insert_Source.Text = resources.GetString("m_BarItem_Insert_Source.Text");
            this.m_BarItem_Insert_Source.Tooltip = resources.GetString("m_BarItem_Insert_Source.Tooltip");
            this.m_BarItem_Insert_Source.Visible = ((bool)(resources.GetObject("m_BarItem_Insert_Source.Visible")));
            // 
            // m_BarItem_Insert_Target
            // 
            this.m_BarItem_Insert_Target.CategoryIndex = 2;
            this.m_BarItem_Insert_Target.Enabled = ((bool)(resources.GetObject("m_BarItem_Insert_Target.Enabled")));
            this.m_BarItem_Insert_Target.ID = "MenuEinfuegenZiel";
            this.m_BarItem_Insert_Target.ImageIndex = ((int)(resources.GetObject("m_BarItem_Insert_Target.ImageIndex")));
            this.m_BarItem_Insert_Target.IsRecentlyUsedItem = ((bool)(resources.GetObject("m_BarItem_Insert_Target.IsRecentlyUsedItem")));
            this.m_BarItem_Insert_Target.PaintStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.PaintStyle)(resources.GetObject("m_BarItem_Insert_Target.PaintStyle")));
            this.m_BarItem_Insert_Target.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("m_BarItem_Insert_Target.Shortcut")));
            this.m_BarItem_Insert_Target.ShortcutText = resources.GetString("m_BarItem_Insert_Target.ShortcutText");
            this.m_BarItem_Insert_Target.Text = resources.GetString("m_BarItem_Insert_Target.Text");
            this.m_BarItem_Insert_Target.Tooltip = resources.GetString("m_BarItem_Insert_Target.Tooltip");
            this.m_BarItem_Insert_Target.Visible = ((bool)(resources.GetObject("m_BarItem_Insert_Target.Visible")));
            // 
            // m_barItem_View_Expertnmodus
            // 
            this.m_barItem_View_Expertnmodus.CategoryIndex = 1;
            this.m_barItem_View_Expertnmodus.Enabled = ((bool)(resources.GetObject("m_barItem_View_Expertnmodus.Enabled")));
            this.m_barItem_View_Expertnmodus.ID = "MenuAnsichtDetaillierteDarstellung";
            this.m_barItem_View_Expertnmodus.ImageIndex = ((int)(resources.GetObject("m_barItem_View_Expertnmodus.ImageIndex")));
            this.m_barItem_View_Expertnmodus.IsRecentlyUsedItem = ((bool)(resources.GetObject("m_barItem_View_Expertnmodus.IsRecentlyUsedItem")));
            this.m_barItem_View_Expertnmodus.PaintStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.PaintStyle)(resources.GetObject("m_barItem_View_Expertnmodus.PaintStyle")));
            this.m_barItem_View_Expertnmodus.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("m_barItem_View_Expertnmodus.Shortcut")));
            this.m_barItem_View_Expertnmodus.ShortcutText = resources.GetString("m_barItem_View_Expertnmodus.ShortcutText");
            this.m_barItem_View_Expertnmodus.Text = resources.GetString("m_barItem_View_Expertnmodus.Text");
            this.m_barItem_View_Expertnmodus.Tooltip = resources.GetString("m_barItem_View_Expertnmodus.Tooltip");
            this.m_barItem_View_Expertnmodus.Visible = ((bool)(resources.GetObject("m_barItem_View_Expertnmodus.Visible")));
            this.m_barItem_View_Expertnmodus.Click += new System.EventHandler(this.On_BarItem_View_Expertenmodus_Click);
            // 
            // m_HelpProvider
            // 
            this.m_HelpProvider.HelpNamespace = resources.GetString("m_HelpProvider.HelpNamespace");
            // 
            // Rangierung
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
            this.Controls.Add(this.m_DockingClientPanel);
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
            this.Name = "Rangierung";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.m_HelpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowInTaskbar = false;
            this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
            this.Text = resources.GetString("$this.Text");
            this.m_ToolTip.SetToolTip(this, resources.GetString("$this.ToolTip"));
            this.EnabledChanged += new System.EventHandler(this.Rangierung_EnabledChanged);
            this.Load += new System.EventHandler(this.OnRangierungLoad);
            ((System.ComponentModel.ISupportInitialize)(this.m_DockingManager)).EndInit();
            this.m_Panel_TreeView.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_StationExplorerGrid)).EndInit();
            this.m_Panel_Properties.ResumeLayout(false);
            this.m_Panel_Source.ResumeLayout(false);
            this.m_Panel_Source_Back.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_GridControl_Source)).EndInit();
            this.m_Panel_Target.ResumeLayout(false);
            this.m_Panel_Target_Back.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_GridControl_Target)).EndInit();
            this.m_DockingClientPanel.ResumeLayout(false);
            this.m_Panel_ConnectionList.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_GridControl_Connections)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_FrameManager)).EndInit();
            this.ResumeLayout(false);
        }
	}
}
