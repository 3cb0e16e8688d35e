/*
 * Shows a modal dialog in which the user picks one item from the loaded SCD model, presented as a
 * tree inside a Syncfusion grid through TreeListView. The Function value, which must be set before
 * the form loads, decides what is listed. Device export lists one node per IED. Access point
 * selection lists access points with their logical devices and logical nodes. Any other value
 * lists the substation's voltage levels, bays and connectivity nodes. On load the tree is built
 * and the caller's preset Value is located and made visible; selection events then enable OK only
 * for nodes of an accepted type. OK, Enter or double-click copies that node's tag into Value, and
 * a one-shot Closing handler keeps the dialog open when nothing usable was chosen.
 */
using System;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using Siemens.Fenbelia.IEC61850Msg;
using Siemens.PTD.Controls;
using Siemens.Siprotec.SclNET;
using Siemens.Fenbelia.IEC61850Logic.Control;
using Siemens.Fenbelia.IEC61850Logic.SclToolkit;

namespace Siemens.Fenbelia.IEC61850Conf
{
    /// <summary>
    /// Summary description for ContainerSelector.
    /// </summary>
    public class ContainerSelector : Form
    {
        private Syncfusion.Windows.Forms.Grid.GridControl m_gridControl_LNode;
        /// <summary>
        /// Wraps m_gridControl_LNode and renders the tree rows into it; created in the constructor,
        /// after InitializeComponent has built the grid.
        /// </summary>
        private TreeListView m_TLV;
        /// <summary>
        /// Serves two roles: before showing, the caller's preset is used to preselect a node; after
        /// OK it holds the container the user chose.
        /// </summary>
        private SclContainer m_SelectedItem = null;
        /// <summary>
        /// Read in On_Selector_Load, On_SelectedNodesEvent and On_Button_OK_Click, so changing it
        /// after load leaves the tree and the accepted node types out of step.
        /// </summary>
        private ContainerSelectorType m_function;
        private Panel m_Panel_MainArea;
        private Button m_Button_OK;
        private Button m_Button_Help;
        private Button m_Button_Cancel;
        private Panel m_Panel_Grid;
        private Syncfusion.Windows.Forms.Tools.XPMenus.XPToolBar m_Toolbar;
        private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem m_BarItem_ExpandAll;
        private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem m_BarItem_CollapseAll;
        private Label m_Label_HorzLine;
        private Label m_label_Action;
        /// <summary>
        /// Kept for On_Button_Help_Click, which passes it to Help.ShowHelp.
        /// </summary>
        private string m_HelpProviderNamespace;
        private HelpProvider m_helpProviderContainerSelector;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
 
        /// <summary>
        /// Gets or sets the Value property
        /// </summary>
        public Siemens.Siprotec.SclNET.SclContainer Value
        {
            get { return m_SelectedItem; }
            set { m_SelectedItem = value; }
        }

        /// <summary>
        /// Set this before the dialog is shown and before HelpProviderNamespace, whose setter reads
        /// it.
        /// </summary>
        public ContainerSelectorType Function
        {
            get { return m_function; }
            set { m_function = value; }
        }

        /// <summary>
        /// Access to Html HelpFile via HelpProviderNamespace Property
        /// </summary>
        public string HelpProviderNamespace
        {
            // Help keywords and topics are assigned only in device export mode, and only to the
            // form's direct children; here that is the main panel alone.
            set
            {
                m_HelpProviderNamespace = value;
                m_helpProviderContainerSelector.HelpNamespace = m_HelpProviderNamespace;

                if (Function == ContainerSelectorType.DeviceExport)
                {
                    string strHtmlFileLink = @"Anweisungen\" + @"so_exportieren_sie_die_ice61850-geraetekonfiguration.htm";

                    foreach (Control ctrl in this.Controls)
                    {
                        m_helpProviderContainerSelector.SetHelpKeyword(ctrl, "ExportDeviceSelection_Dialog_HelpBtn");
                        m_helpProviderContainerSelector.SetShowHelp(ctrl, true);
                        m_helpProviderContainerSelector.SetHelpNavigator(ctrl, HelpNavigator.Topic);
                        HelpMapping.SetHtmlHelpTopic(ref m_helpProviderContainerSelector, ctrl, strHtmlFileLink);
                    }
                }
            }
        }

        /// <summary>
        /// Wires the tree view's selection, column header, visualizer and double-click events to
        /// this form, and then applies the toolbar icons.
        /// </summary>
        public ContainerSelector()
        {
            InitializeComponent();

            m_TLV = new TreeListView(m_gridControl_LNode, this);
            m_TLV.MultiSelection = false;
            m_TLV.DragDropAllowed = false;
            m_TLV.SelectedNodesEvent += new EventHandlerSelectedNodes(On_SelectedNodesEvent);
            m_TLV.CreateVisualizer += new EventHandlerCreateVisualizer(VisualizerFactory.CreateTLVVisualizer);
            m_TLV.CreateColumnHeader += new EventHandlerCreateColumnHeader(On_CreateColumnHeader);
            m_TLV.DoubleClick += new EventHandlerDoubleClick(On_TLV_DoubleClick);

            // OK stays disabled until On_SelectedNodesEvent accepts a node.
            m_Button_OK.Enabled = false;
            m_BarItem_ExpandAll.ImageIndex = 11;
            // Both toolbar items take their images from the main frame's shared icon list.
            m_BarItem_ExpandAll.ImageList = MainFrame.IconList;
            m_BarItem_ExpandAll.LargeImageList = MainFrame.IconList;

            m_BarItem_CollapseAll.ImageIndex = 12;
            m_BarItem_CollapseAll.ImageList = MainFrame.IconList;
            m_BarItem_CollapseAll.LargeImageList = MainFrame.IconList;

            m_TLV.BarItem_ExpandAll = m_BarItem_ExpandAll;
            m_TLV.BarItem_CollapseAll = m_BarItem_CollapseAll;

            // Created here rather than in InitializeComponent; the HelpProviderNamespace setter
            // dereferences it, so this must run first.
            m_helpProviderContainerSelector = new HelpProvider();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only designer components are disposed when called from Dispose(); the base class
            // handles the rest.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ContainerSelector));
            this.m_Button_OK = new System.Windows.Forms.Button();
            this.m_Button_Help = new System.Windows.Forms.Button();
            this.m_Button_Cancel = new System.Windows.Forms.Button();
            this.m_gridControl_LNode = new Syncfusion.Windows.Forms.Grid.GridControl();
            this.m_Panel_MainArea = new System.Windows.Forms.Panel();
            this.m_label_Action = new System.Windows.Forms.Label();
            this.m_Label_HorzLine = new System.Windows.Forms.Label();
            this.m_Panel_Grid = new System.Windows.Forms.Panel();
            this.m_Toolbar = new Syncfusion.Windows.Forms.Tools.XPMenus.XPToolBar();
            this.m_BarItem_ExpandAll = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
            this.m_BarItem_CollapseAll = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
            ((System.ComponentModel.ISupportInitialize)(this.m_gridControl_LNode)).BeginInit();
            this.m_Panel_MainArea.SuspendLayout();
            this.m_Panel_Grid.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_Button_OK
            // 
            this.m_Button_OK.AccessibleDescription = resources.GetString("m_Button_OK.AccessibleDescription");
            this.m_Button_OK.AccessibleName = resources.GetString("m_Button_OK.AccessibleName");
            this.m_Button_OK.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_Button_OK.Anchor")));
            this.m_Button_OK.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_Button_OK.BackgroundImage")));
            this.m_Button_OK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_Button_OK.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_Button_OK.Dock")));
            this.m_Button_OK.Enabled = ((bool)(resources.GetObject("m_Button_OK.Enabled")));
            this.m_Button_OK.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("m_Button_OK.FlatStyle")));
            this.m_Button_OK.Font = ((System.Drawing.Font)(resources.GetObject("m_Button_OK.Font")));
            this.m_Button_OK.Image = ((System.Drawing.Image)(resources.GetObject("m_Button_OK.Image")));
            this.m_Button_OK.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_Button_OK.ImageAlign")));
            this.m_Button_OK.ImageIndex = ((int)(resources.GetObject("m_Button_OK.ImageIndex")));
            this.m_Button_OK.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_Button_OK.ImeMode")));
            this.m_Button_OK.Location = ((System.Drawing.Point)(resources.GetObject("m_Button_OK.Location")));
            this.m_Button_OK.Name = "m_Button_OK";
            this.m_Button_OK.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_Button_OK.RightToLeft")));
            this.m_Button_OK.Size = ((System.Drawing.Size)(resources.GetObject("m_Button_OK.Size")));
            this.m_Button_OK.TabIndex = ((int)(resources.GetObject("m_Button_OK.TabIndex")));
            this.m_Button_OK.Text = resources.GetString("m_Button_OK.Text");
            this.m_Button_OK.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_Button_OK.TextAlign")));
            this.m_Button_OK.Visible = ((bool)(resources.GetObject("m_Button_OK.Visible")));
            this.m_Button_OK.Click += new System.EventHandler(this.On_Button_OK_Click);
            // 
            // m_Button_Help
            // 
            this.m_Button_Help.AccessibleDescription = resources.GetString("m_Button_Help.AccessibleDescription");
            this.m_Button_Help.AccessibleName = resources.GetString("m_Button_Help.AccessibleName");
            this.m_Button_Help.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_Button_Help.Anchor")));
            this.m_Button_Help.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_Button_Help.BackgroundImage")));
            this.m_Button_Help.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_Button_Help.Dock")));
            this.m_Button_Help.Enabled = ((bool)(resources.GetObject("m_Button_Help.Enabled")));
            this.m_Button_Help.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("m_Button_Help.FlatStyle")));
            this.m_Button_Help.Font = ((System.Drawing.Font)(resources.GetObject("m_Button_Help.Font")));
            this.m_Button_Help.Image = ((System.Drawing.Image)(resources.GetObject("m_Button_Help.Image")));
            this.m_Button_Help.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_Button_Help.ImageAlign")));
            this.m_Button_Help.ImageIndex = ((int)(resources.GetObject("m_Button_Help.ImageIndex")));
            this.m_Button_Help.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_Button_Help.ImeMode")));
            this.m_Button_Help.Location = ((System.Drawing.Point)(resources.GetObject("m_Button_Help.Location")));
            this.m_Button_Help.Name = "m_Button_Help";
            this.m_Button_Help.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_Button_Help.RightToLeft")));
            this.m_Button_Help.Size = ((System.Drawing.Size)(resources.GetObject("m_Button_Help.Size")));
            this.m_Button_Help.TabIndex = ((int)(resources.GetObject("m_Button_Help.TabIndex")));
            this.m_Button_Help.Text = resources.GetString("m_Button_Help.Text");
            this.m_Button_Help.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_Button_Help.TextAlign")));
            this.m_Button_Help.Visible = ((bool)(resources.GetObject("m_Button_Help.Visible")));
            this.m_Button_Help.Click += new System.EventHandler(this.On_Button_Help_Click);
            // 
            // m_Button_Cancel
            // 
            this.m_Button_Cancel.AccessibleDescription = resources.GetString("m_Button_Cancel.AccessibleDescription");
            this.m_Button_Cancel.AccessibleName = resources.GetString("m_Button_Cancel.AccessibleName");
            this.m_Button_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_Button_Cancel.Anchor")));
            this.m_Button_Cancel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_Button_Cancel.BackgroundImage")));
            this.m_Button_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_Button_Cancel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_Button_Cancel.Dock")));
            this.m_Button_Cancel.Enabled = ((bool)(resources.GetObject("m_Button_Cancel.Enabled")));
            this.m_Button_Cancel.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("m_Button_Cancel.FlatStyle")));
            this.m_Button_Cancel.Font = ((System.Drawing.Font)(resources.GetObject("m_Button_Cancel.Font")));
            this.m_Button_Cancel.Image = ((System.Drawing.Image)(resources.GetObject("m_Button_Cancel.Image")));
            this.m_Button_Cancel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_Button_Cancel.ImageAlign")));
            this.m_Button_Cancel.ImageIndex = ((int)(resources.GetObject("m_Button_Cancel.ImageIndex")));
            this.m_Button_Cancel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_Button_Cancel.ImeMode")));
            this.m_Button_Cancel.Location = ((System.Drawing.Point)(resources.GetObject("m_Button_Cancel.Location")));
            this.m_Button_Cancel.Name = "m_Button_Cancel";
            this.m_Button_Cancel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_Button_Cancel.RightToLeft")));
            this.m_Button_Cancel.Size = ((System.Drawing.Size)(resources.GetObject("m_Button_Cancel.Size")));
            this.m_Button_Cancel.TabIndex = ((int)(resources.GetObject("m_Button_Cancel.TabIndex")));
            this.m_Button_Cancel.Text = resources.GetString("m_Button_Cancel.Text");
            this.m_Button_Cancel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_Button_Cancel.TextAlign")));
            this.m_Button_Cancel.Visible = ((bool)(resources.GetObject("m_Button_Cancel.Visible")));
            // 
            // m_gridControl_LNode
            // 
            this.m_gridControl_LNode.AccessibleDescription = resources.GetString("m_gridControl_LNode.AccessibleDescription");
            this.m_gridControl_LNode.AccessibleName = resources.GetString("m_gridControl_LNode.AccessibleName");
            this.m_gridControl_LNode.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_gridControl_LNode.Anchor")));
            this.m_gridControl_LNode.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_gridControl_LNode.BackgroundImage")));
            this.m_gridControl_LNode.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_gridControl_LNode.Dock")));
            this.m_gridControl_LNode.Enabled = ((bool)(resources.GetObject("m_gridControl_LNode.Enabled")));
            this.m_gridControl_LNode.Font = ((System.Drawing.Font)(resources.GetObject("m_gridControl_LNode.Font")));
            this.m_gridControl_LNode.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_gridControl_LNode.ImeMode")));
            this.m_gridControl_LNode.Location = ((System.Drawing.Point)(resources.GetObject("m_gridControl_LNode.Location")));
            this.m_gridControl_LNode.Name = "m_gridControl_LNode";
            this.m_gridControl_LNode.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_gridControl_LNode.RightToLeft")));
            this.m_gridControl_LNode.Size = new System.Drawing.Size(471, 238);
            this.m_gridControl_LNode.TabIndex = ((int)(resources.GetObject("m_gridControl_LNode.TabIndex")));
            this.m_gridControl_LNode.Text = resources.GetString("m_gridControl_LNode.Text");
            this.m_gridControl_LNode.Visible = ((bool)(resources.GetObject("m_gridControl_LNode.Visible")));
            this.m_gridControl_LNode.KeyDown += new System.Windows.Forms.KeyEventHandler(this.On_KeyDown);
            // 
            // m_Panel_MainArea
            // 
            this.m_Panel_MainArea.AccessibleDescription = resources.GetString("m_Panel_MainArea.AccessibleDescription");
            this.m_Panel_MainArea.AccessibleName = resources.GetString("m_Panel_MainArea.AccessibleName");
            this.m_Panel_MainArea.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_Panel_MainArea.Anchor")));
            this.m_Panel_MainArea.AutoScroll = ((bool)(resources.GetObject("m_Panel_MainArea.AutoScroll")));
            this.m_Panel_MainArea.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("m_Panel_MainArea.AutoScrollMargin")));
            this.m_Panel_MainArea.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("m_Panel_MainArea.AutoScrollMinSize")));
            this.m_Panel_MainArea.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_Panel_MainArea.BackgroundImage")));
            this.m_Panel_MainArea.Controls.Add(this.m_label_Action);
            this.m_Panel_MainArea.Controls.Add(this.m_Label_HorzLine);
            this.m_Panel_MainArea.Controls.Add(this.m_Panel_Grid);
            this.m_Panel_MainArea.Controls.Add(this.m_Button_OK);
            this.m_Panel_MainArea.Controls.Add(this.m_Button_Cancel);
            this.m_Panel_MainArea.Controls.Add(this.m_Button_Help);
            this.m_Panel_MainArea.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_Panel_MainArea.Dock")));
            this.m_Panel_MainArea.Enabled = ((bool)(resources.GetObject("m_Panel_MainArea.Enabled")));
            this.m_Panel_MainArea.Font = ((System.Drawing.Font)(resources.GetObject("m_Panel_MainArea.Font")));
            this.m_Panel_MainArea.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_Panel_MainArea.ImeMode")));
            this.m_Panel_MainArea.Location = ((System.Drawing.Point)(resources.GetObject("m_Panel_MainArea.Location")));
            this.m_Panel_MainArea.Name = "m_Panel_MainArea";
            this.m_Panel_MainArea.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_Panel_MainArea.RightToLeft")));
            this.m_Panel_MainArea.Size = ((System.Drawing.Size)(resources.GetObject("m_Panel_MainArea.Size")));
            this.m_Panel_MainArea.TabIndex = ((int)(resources.GetObject("m_Panel_MainArea.TabIndex")));
            this.m_Panel_MainArea.Text = resources.GetString("m_Panel_MainArea.Text");
            this.m_Panel_MainArea.Visible = ((bool)(resources.GetObject("m_Panel_MainArea.Visible")));
            // 
            // m_label_Action
            // 
            this.m_label_Action.AccessibleDescription = resources.GetString("m_label_Action.AccessibleDescription");
            this.m_label_Action.AccessibleName = resources.GetString("m_label_Action.AccessibleName");
            this.m_label_Action.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_label_Action.Anchor")));
            this.m_label_Action.AutoSize = ((bool)(resources.GetObject("m_label_Action.AutoSize")));
            this.m_label_Action.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_label_Action.Dock")));
            this.m_label_Action.Enabled = ((bool)(resources.GetObject("m_label_Action.Enabled")));
            this.m_label_Action.Font = ((System.Drawing.Font)(resources.GetObject("m_label_Action.Font")));
            this.m_label_Action.Image = ((System.Drawing.Image)(resources.GetObject("m_label_Action.Image")));
            this.m_label_Action.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_label_Action.ImageAlign")));
            this.m_label_Action.ImageIndex = ((int)(resources.GetObject("m_label_Action.ImageIndex")));
            this.m_label_Action.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_label_Action.ImeMode")));
            this.m_label_Action.Location = ((System.Drawing.Point)(resources.GetObject("m_label_Action.Location")));
            this.m_label_Action.Name = "m_label_Action";
            this.m_label_Action.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_label_Action.RightToLeft")));
            this.m_label_Action.Size = ((System.Drawing.Size)(resources.GetObject("m_label_Action.Size")));
            this.m_label_Action.TabIndex = ((int)(resources.GetObject("m_label_Action.TabIndex")));
            this.m_label_Action.Text = resources.GetString("m_label_Action.Text");
            this.m_label_Action.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_label_Action.TextAlign")));
            this.m_label_Action.Visible = ((bool)(resources.GetObject("m_label_Action.Visible")));
            // 
            // m_Label_HorzLine
            // 
            this.m_Label_HorzLine.AccessibleDescription = resources.GetString("m_Label_HorzLine.AccessibleDescription");
            this.m_Label_HorzLine.AccessibleName = resources.GetString("m_Label_HorzLine.AccessibleName");
            this.m_Label_HorzLine.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_Label_HorzLine.Anchor")));
            this.m_Label_HorzLine.AutoSize = ((bool)(resources.GetObject("m_Label_HorzLine.AutoSize")));
            this.m_Label_HorzLine.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.m_Label_HorzLine.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_Label_HorzLine.Dock")));
            this.m_Label_HorzLine.Enabled = ((bool)(resources.GetObject("m_Label_HorzLine.Enabled")));
            this.m_Label_HorzLine.Font = ((System.Drawing.Font)(resources.GetObject("m_Label_HorzLine.Font")));
            this.m_Label_HorzLine.Image = ((System.Drawing.Image)(resources.GetObject("m_Label_HorzLine.Image")));
            this.m_Label_HorzLine.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_Label_HorzLine.ImageAlign")));
            this.m_Label_HorzLine.ImageIndex = ((int)(resources.GetObject("m_Label_HorzLine.ImageIndex")));
            this.m_Label_HorzLine.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_Label_HorzLine.ImeMode")));
            this.m_Label_HorzLine.Location = ((System.Drawing.Point)(resources.GetObject("m_Label_HorzLine.Location")));
            this.m_Label_HorzLine.Name = "m_Label_HorzLine";
            this.m_Label_HorzLine.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_Label_HorzLine.RightToLeft")));
            this.m_Label_HorzLine.Size = ((System.Drawing.Size)(resources.GetObject("m_Label_HorzLine.Size")));
            this.m_Label_HorzLine.TabIndex = ((int)(resources.GetObject("m_Label_HorzLine.TabIndex")));
            this.m_Label_HorzLine.Text = resources.GetString("m_Label_HorzLine.Text");
            this.m_Label_HorzLine.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_Label_HorzLine.TextAlign")));
            this.m_Label_HorzLine.Visible = ((bool)(resources.GetObject("m_Label_HorzLine.Visible")));
            // 
            // m_Panel_Grid
            // 
            this.m_Panel_Grid.AccessibleDescription = resources.GetString("m_Panel_Grid.AccessibleDescription");
            this.m_Panel_Grid.AccessibleName = resources.GetString("m_Panel_Grid.AccessibleName");
            this.m_Panel_Grid.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_Panel_Grid.Anchor")));
            this.m_Panel_Grid.AutoScroll = ((bool)(resources.GetObject("m_Panel_Grid.AutoScroll")));
            this.m_Panel_Grid.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("m_Panel_Grid.AutoScrollMargin")));
            this.m_Panel_Grid.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("m_Panel_Grid.AutoScrollMinSize")));
            this.m_Panel_Grid.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_Panel_Grid.BackgroundImage")));
            this.m_Panel_Grid.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_Panel_Grid.Controls.Add(this.m_gridControl_LNode);
            this.m_Panel_Grid.Controls.Add(this.m_Toolbar);
            this.m_Panel_Grid.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_Panel_Grid.Dock")));
            this.m_Panel_Grid.Enabled = ((bool)(resources.GetObject("m_Panel_Grid.Enabled")));
            this.m_Panel_Grid.Font = ((System.Drawing.Font)(resources.GetObject("m_Panel_Grid.Font")));
            this.m_Panel_Grid.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_Panel_Grid.ImeMode")));
            this.m_Panel_Grid.Location = ((System.Drawing.Point)(resources.GetObject("m_Panel_Grid.Location")));
            this.m_Panel_Grid.Name = "m_Panel_Grid";
            this.m_Panel_Grid.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_Panel_Grid.RightToLeft")));
            this.m_Panel_Grid.Size = ((System.Drawing.Size)(resources.GetObject("m_Panel_Grid.Size")));
            this.m_Panel_Grid.TabIndex = ((int)(resources.GetObject("m_Panel_Grid.TabIndex")));
            this.m_Panel_Grid.Text = resources.GetString("m_Panel_Grid.Text");
            this.m_Panel_Grid.Visible = ((bool)(resources.GetObject("m_Panel_Grid.Visible")));
            // 
            // m_Toolbar
            // 
            this.m_Toolbar.AccessibleDescription = resources.GetString("m_Toolbar.AccessibleDescription");
            this.m_Toolbar.AccessibleName = resources.GetString("m_Toolbar.AccessibleName");
            this.m_Toolbar.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_Toolbar.Anchor")));
            this.m_Toolbar.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_Toolbar.BackgroundImage")));
            this.m_Toolbar.Bar = new Syncfusion.Windows.Forms.Tools.XPMenus.Bar(null, "", ((Syncfusion.Windows.Forms.Tools.XPMenus.BarStyle)(120)), null, null);
            this.m_Toolbar.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_Toolbar.Dock")));
            this.m_Toolbar.Enabled = ((bool)(resources.GetObject("m_Toolbar.Enabled")));
            this.m_Toolbar.Font = ((System.Drawing.Font)(resources.GetObject("m_Toolbar.Font")));
            this.m_Toolbar.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_Toolbar.ImeMode")));
            this.m_Toolbar.Items.AddRange(new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem[] {
                                                                                                   this.m_BarItem_ExpandAll,
                                                                                                   this.m_BarItem_CollapseAll});
            this.m_Toolbar.Location = ((System.Drawing.Point)(resources.GetObject("m_Toolbar.Location")));
            this.m_Toolbar.Name = "m_Toolbar";
            this.m_Toolbar.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_Toolbar.RightToLeft")));
            this.m_Toolbar.Size = ((System.Drawing.Size)(resources.GetObject("m_Toolbar.Size")));
            this.m_Toolbar.TabIndex = ((int)(resources.GetObject("m_Toolbar.TabIndex")));
            this.m_Toolbar.Text = resources.GetString("m_Toolbar.Text");
            this.m_Toolbar.Visible = ((bool)(resources.GetObject("m_Toolbar.Visible")));
            // 
            // m_BarItem_ExpandAll
            // 
            this.m_BarItem_ExpandAll.CategoryIndex = -1;
            this.m_BarItem_ExpandAll.Enabled = ((bool)(resources.GetObject("m_BarItem_ExpandAll.Enabled")));
            this.m_BarItem_ExpandAll.ID = "DialogTreeAllesAufklappen";
            this.m_BarItem_ExpandAll.ImageIndex = ((int)(resources.GetObject("m_BarItem_ExpandAll.ImageIndex")));
            this.m_BarItem_ExpandAll.IsRecentlyUsedItem = ((bool)(resources.GetObject("m_BarItem_ExpandAll.IsRecentlyUsedItem")));
            this.m_BarItem_ExpandAll.PaintStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.PaintStyle)(resources.GetObject("m_BarItem_ExpandAll.PaintStyle")));
            this.m_BarItem_ExpandAll.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("m_BarItem_ExpandAll.Shortcut")));
            this.m_BarItem_ExpandAll.ShortcutText = resources.GetString("m_BarItem_ExpandAll.ShortcutText");
            this.m_BarItem_ExpandAll.Text = resources.GetString("m_BarItem_ExpandAll.Text");
            this.m_BarItem_ExpandAll.Tooltip = resources.GetString("m_BarItem_ExpandAll.Tooltip");
            this.m_BarItem_ExpandAll.Visible = ((bool)(resources.GetObject("m_BarItem_ExpandAll.Visible")));
            // 
            // m_BarItem_CollapseAll
            // 
            this.m_BarItem_CollapseAll.CategoryIndex = -1;
            this.m_BarItem_CollapseAll.Enabled = ((bool)(resources.GetObject("m_BarItem_CollapseAll.Enabled")));
            this.m_BarItem_CollapseAll.ID = "DialogTreeAllesZuklappen";
            this.m_BarItem_CollapseAll.ImageIndex = ((int)(resources.GetObject("m_BarItem_CollapseAll.ImageIndex")));
            this.m_BarItem_CollapseAll.IsRecentlyUsedItem = ((bool)(resources.GetObject("m_BarItem_CollapseAll.IsRecentlyUsedItem")));
            this.m_BarItem_CollapseAll.PaintStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.PaintStyle)(resources.GetObject("m_BarItem_CollapseAll.PaintStyle")));
            this.m_BarItem_CollapseAll.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("m_BarItem_CollapseAll.Shortcut")));
            this.m_BarItem_CollapseAll.ShortcutText = resources.GetString("m_BarItem_CollapseAll.ShortcutText");
            this.m_BarItem_CollapseAll.Text = resources.GetString("m_BarItem_CollapseAll.Text");
            this.m_BarItem_CollapseAll.Tooltip = resources.GetString("m_BarItem_CollapseAll.Tooltip");
            this.m_BarItem_CollapseAll.Visible = ((bool)(resources.GetObject("m_BarItem_CollapseAll.Visible")));
            // 
            // ContainerSelector
            // 
            this.AcceptButton = this.m_Button_OK;
            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.CancelButton = this.m_Button_Cancel;
            this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
            this.Controls.Add(this.m_Panel_MainArea);
            this.DockPadding.Bottom = 7;
            this.DockPadding.Left = 7;
            this.DockPadding.Right = 7;
            this.DockPadding.Top = 2;
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.KeyPreview = true;
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.MaximizeBox = false;
            this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
            this.MinimizeBox = false;
            this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
            this.Name = "ContainerSelector";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.ShowInTaskbar = false;
            this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
            this.Text = resources.GetString("$this.Text");
            this.Load += new System.EventHandler(this.On_Selector_Load);
            ((System.ComponentModel.ISupportInitialize)(this.m_gridControl_LNode)).EndInit();
            this.m_Panel_MainArea.ResumeLayout(false);
            this.m_Panel_Grid.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Builds the tree for the current Function, then selects either the preset item or the
        /// first root node.
        /// </summary>
        private void On_Selector_Load(object sender, System.EventArgs e)
        {
            m_gridControl_LNode.Focus();
            this.ActiveControl = m_gridControl_LNode;

            // Node additions are bracketed by BeginUpdate and EndUpdate.
            m_TLV.BeginUpdate();

            // All three parts of the model must exist in every mode; if any is missing, the tree
            // stays empty and no node can be selected.
            if (SclFileManager.Instance.ScdRoot != null && SclObjectFinder.GetSubstation() != null &&
                SclFileManager.Instance.ScdRoot.IEDs != null)
            {
                if (m_function == ContainerSelectorType.DeviceExport)
                {
                    m_TLV.AddColumn("Name");
                    m_TLV.AddColumn("SiprotecText");
                    m_gridControl_LNode.DefaultColWidth = 175;
                    // Grid column index 2 is widened to 280 pixels; the other columns default to
                    // 175, and none can be resized below 175.
                    m_gridControl_LNode.ColWidths[2] = 280;
                    m_gridControl_LNode.MinResizeColSize = 175;

                    this.Text = Siemens.Fenbelia.IEC61850Msg.MessageBox.GetText("ContainerSelector.Device");
                    m_label_Action.Text = Siemens.Fenbelia.IEC61850Msg.MessageBox.GetText("ContainerSelector.ActionDevice");

                    SclIED[] ieds = SclFileManager.Instance.ScdRoot.IEDs;
                    foreach (SclIED ied in ieds)
                    {
                        // IEDs without an access point produce no node.
                        AddIED(m_TLV.Nodes, ied);
                    }
                }
                else if (m_function == ContainerSelectorType.AccessPointSelection)
                {
                    m_TLV.AddColumn("Name");
                    m_TLV.AddColumn("SiprotecText");
                    m_gridControl_LNode.DefaultColWidth = 175;
                    m_gridControl_LNode.ColWidths[2] = 280;
                    m_gridControl_LNode.MinResizeColSize = 175;

                    this.Text = Siemens.Fenbelia.IEC61850Msg.MessageBox.GetText("Form.Selector1");
                    m_label_Action.Text = Siemens.Fenbelia.IEC61850Msg.MessageBox.GetText("ContainerSelector.ActionLNode");

                    SclIED[] ieds = SclFileManager.Instance.ScdRoot.IEDs;
                    foreach (SclIED ied in ieds)
                    {
                        // Null entries are skipped here; AddIED also skips them by its own check.
                        if (ied != null)
                            AddAccessPoint(m_TLV.Nodes, ied);
                    }
                }
                else
                {
                    // Covers ConnectivityNode and any other Function value: a single wide Name
                    // column over the substation tree.
                    m_TLV.AddColumn("Name");
                    m_gridControl_LNode.DefaultColWidth = 455;
                    m_gridControl_LNode.MinResizeColSize = 175;

                    this.Text = Siemens.Fenbelia.IEC61850Msg.MessageBox.GetText("Form.Selector2");
                    m_label_Action.Text = "";

                    SclSubstation substation = SclObjectFinder.GetSubstation();

                    // Only voltage levels that have bays with connectivity nodes appear.
                    AddVoltageLevel(m_TLV.Nodes, substation);
                }
            }

            m_TLV.EndUpdate();

            // The search compares node tags with the preset by reference. In device export mode
            // the tags are new IEDObject wrappers, so a preset IED is not matched there and the
            // first-node fallback applies.
            TreeListViewNode selectedNode = null;
            if (m_SelectedItem != null)
            {
                selectedNode = this.SearchNode(m_TLV.Nodes, m_SelectedItem);
                if (selectedNode != null)
                {
                    // Every ancestor is expanded so the preselected node is visible.
                    for (TreeListViewNode node = selectedNode.Parent; node != null; node = node.Parent)
                    {
                        node.Expand();
                    }
                }
            }

            // Fallback: the first root node. If the tree is empty, selectedNode stays null.
            if (selectedNode == null && m_TLV.Nodes.Count > 0)
            {
                selectedNode = m_TLV.Nodes[0];
            }

            m_TLV.SelectedNodes = new TreeListViewNode[] { selectedNode };
        } // method On_Selector_Load

        /// <summary>
        /// Enables OK only when exactly one node with a non-null tag is selected and the tag's
        /// exact runtime type fits the mode. Access point selection and connectivity node mode
        /// accept SclLN, SclLN0 or SclConnectivityNode; device export accepts only IEDObject; other
        /// modes accept any tag. For example, selecting an access point or logical device row in
        /// access point mode leaves OK disabled. GetType equality rejects subclasses.
        /// </summary>
        private void On_SelectedNodesEvent(TreeListView tlv, TreeListViewNode[] nodes)
        {
            // Reset first, so that every early return leaves OK disabled with no tag.
            m_Button_OK.Tag = null;
            m_Button_OK.Enabled = false;
            if (nodes == null || nodes.Length != 1)
                return;

            TreeListViewNode node = nodes[0];
            if (node == null || node.Tag == null)
                return;

            if ((m_function == ContainerSelectorType.AccessPointSelection) ||
                (m_function == ContainerSelectorType.ConnectivityNode))
            {
                if (node.Tag.GetType() != typeof(SclLN) &&
                    node.Tag.GetType() != typeof(SclLN0) &&
                    node.Tag.GetType() != typeof(SclConnectivityNode))
                    return;
            }

            if (m_function == ContainerSelectorType.DeviceExport)
            {
                if (node.Tag.GetType() != typeof(IEDObject))
                    return;
            }

            m_Button_OK.Tag = node.Tag;
            m_Button_OK.Enabled = true;
        }

        /// <summary>
        /// Runs before the dialog closes with the OK result set on the button. Copies the accepted
        /// tag into m_SelectedItem, or arms On_Closing so the close is cancelled.
        /// </summary>
        private void On_Button_OK_Click(object sender, System.EventArgs e)
        {
            Button btn = sender as Button;
            if (btn == null)
            {
                return;
            }

            if (btn.Tag == null)
            {
                // With no accepted node, the next close attempt is cancelled and the button is
                // disabled.
                this.Closing += new System.ComponentModel.CancelEventHandler(this.On_Closing);
                btn.Enabled = false;
            }

            if (m_function == ContainerSelectorType.DeviceExport)
            {
                // Device export tags are IEDObject wrappers; the stored value is the wrapped IED.
                // If the tag is not an IEDObject, m_SelectedItem keeps its earlier value.
                IEDObject item = btn.Tag as IEDObject;
                if (item != null)
                {
                    m_SelectedItem = item.IED;
                }
            }
            else
            {
                // The as cast yields null for a tag that is not an SclContainer, and the check
                // below then arms the close guard.
                m_SelectedItem = btn.Tag as SclContainer;
            }

            // Cancels the pending close so the dialog stays open without a selection.
            if (m_SelectedItem == null)
            {
                this.Closing += new System.ComponentModel.CancelEventHandler(this.On_Closing);
            }
        } // method On_Button_OK_Click



        /// <summary>
        /// Handles keys pressed in the grid. Tab jumps to OK when it is enabled, otherwise to
        /// Cancel.
        /// </summary>
        private void On_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case System.Windows.Forms.Keys.Tab:

                    if (m_Button_OK.Enabled)
                        m_Button_OK.Focus();
                    else
                        m_Button_Cancel.Focus();
                    break;
                case System.Windows.Forms.Keys.Enter:
                    if (m_Button_OK.Enabled)
                    {
                        // Enter takes the same path as the OK button. Close still raises Closing,
                        // so an armed On_Closing can keep the dialog open.
                        On_Button_OK_Click(m_Button_OK, null);
                        this.DialogResult = DialogResult.OK;
                        this.Close();
                    }
                    break;
                default:
                    break;
            }
        } // method On_KeyDown

        /// <summary>
        /// Supplies the tree view's column captions. A null key gives an empty caption, and a key
        /// with no text in MessageTable is used as-is; for example, "Name" with no entry is shown
        /// as "Name".
        /// </summary>
        private string On_CreateColumnHeader(string columnkey)
        {
            if (columnkey == null)
            {
                return string.Empty;
            }

            string column = MessageTable.GetTLVHeader(columnkey);
            if (column == null || column == string.Empty)
            {
                column = columnkey;
            }

            return column;
        } // method On_CreateColumnHeader

        /// <summary>
        /// One-shot guard: cancels a single close attempt, then unsubscribes itself (delegates to
        /// the same method compare equal), so the following close proceeds.
        /// </summary>
        private void On_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            e.Cancel = true;
            this.Closing -= new System.ComponentModel.CancelEventHandler(this.On_Closing);
        }

        /// <summary>
        /// A double-click goes through PerformClick, so it follows the OK button path, including
        /// that button's DialogResult.
        /// </summary>
        private void On_TLV_DoubleClick(TreeListViewNode node)
        {
            m_Button_OK.PerformClick();
        }



        private void On_Button_Help_Click(object sender, System.EventArgs e)
        {
            // Opens the same export topic whatever Function is set, within the namespace given
            // through HelpProviderNamespace.
            string strHtmlFileLink = @"Anweisungen\" + @"so_exportieren_sie_die_ice61850-geraetekonfiguration.htm";

            Help.ShowHelp(this, m_HelpProviderNamespace, strHtmlFileLink);
        }

        /// <summary>
        /// Depth-first, pre-order search that returns the first node whose tag is the same object
        /// reference as obj, or null for empty input, a null obj or no match.
        /// </summary>
        private TreeListViewNode SearchNode(TreeListViewNodeCollection nodes, object obj)
        {
            if (nodes == null || nodes.Count <= 0 || obj == null)
            {
                return null;
            }

            TreeListViewNode ret = null;
            foreach (TreeListViewNode node in nodes)
            {
                if (node.Tag == obj)
                {
                    ret = node;
                    break;
                }

                TreeListViewNode dev = this.SearchNode(node.Nodes, obj);
                if (dev != null)
                {
                    ret = dev;
                    break;
                }
            }

            return ret;
        }

        /// <summary>
        /// Adds a node for each SclVoltageLevel child, keeping it only if AddBays gave it children.
        /// Branches with no connectivity nodes are pruned: a voltage level with two bays, only one
        /// of which holds connectivity nodes, shows one bay.
        /// </summary>
        private void AddVoltageLevel(TreeListViewNodeCollection nodes, SclContainer station)
        {
            if (nodes == null || station == null)
            {
                return;
            }

            foreach (Scl obj in station.Children)
            {
                SclVoltageLevel vl = obj as SclVoltageLevel;
                if (vl == null)
                {
                    continue;
                }

                TreeListViewNode vlnode = new TreeListViewNode(vl);
                AddBays(vlnode.Nodes, vl);
                if (vlnode.Nodes.Count > 0)
                {
                    nodes.Add(vlnode);
                }
            }
        }

        /// <summary>
        /// Same pruning one level down: a bay is kept only if it contains at least one
        /// SclConnectivityNode.
        /// </summary>
        private void AddBays(TreeListViewNodeCollection nodes, SclContainer voltageLevel)
        {
            if (nodes == null || voltageLevel == null)
            {
                return;
            }

            foreach (Scl obj in voltageLevel.Children)
            {
                SclBay bay = obj as SclBay;
                if (bay == null)
                {
                    continue;
                }
                TreeListViewNode baynode = new TreeListViewNode(bay);
                AddConNode(baynode.Nodes, bay);
                if (baynode.Nodes.Count > 0)
                {
                    nodes.Add(baynode);
                }
            }
        }

        /// <summary>
        /// Adds the connectivity nodes as leaves, which are the only selectable nodes in this tree.
        /// </summary>
        private void AddConNode(TreeListViewNodeCollection nodes, SclContainer item)
        {
            if (nodes == null || item == null)
            {
                return;
            }

            foreach (Scl obj in item.Children)
            {
                SclConnectivityNode conNode = obj as SclConnectivityNode;
                if (conNode == null)
                    continue;

                TreeListViewNode conNodeNode = new TreeListViewNode(conNode);
                nodes.Add(conNodeNode);
            }
        }

        /// <summary>
        /// Wraps each access point child of the IED in an IEDObject. The access point is kept only
        /// if AddLN found logical nodes or logical devices below it.
        /// </summary>
        private void AddAccessPoint(TreeListViewNodeCollection nodes, SclIED ied)
        {
            if (nodes == null || ied == null)
            {
                return;
            }
            foreach (Scl obj1 in ied.Children)
            {
                if (obj1.IsClass(SclClassIdNet.CLASSID_AccessPoint))
                {
                    SclAccessPoint accessPoint = obj1 as SclAccessPoint;
                    if (accessPoint != null)
                    {
                        IEDObject obj = new IEDObject(accessPoint);
                        TreeListViewNode node = new TreeListViewNode(obj);
                        AddLN(node.Nodes, accessPoint);
                        if (node.Nodes.Count > 0)
                        {
                            nodes.Add(node);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Produces one childless node per IED, built from its first access point only; IEDs with
        /// no access points, or a null first entry, are skipped.
        /// </summary>
        private void AddIED(TreeListViewNodeCollection nodes, SclIED ied)
        {
            if (nodes == null || ied == null)
            {
                return;
            }
            else if (ied.AccessPoints == null || ied.AccessPoints.Length < 1)
            {
                return;
            }

            SclAccessPoint accessPoint = ied.AccessPoints[0];
            if (accessPoint == null)
            {
                return;
            }

            IEDObject obj = new IEDObject(accessPoint);
            TreeListViewNode node = new TreeListViewNode(obj);
            if (node != null)
            {
                nodes.Add(node);
            }
        }

        /// <summary>
        /// Adds LN and LN0 children directly; LN0 nodes are excluded from sorting. Server children
        /// are flattened: their logical devices are added into this same collection, so they appear
        /// directly under the access point.
        /// </summary>
        private void AddLN(TreeListViewNodeCollection nodes, SclContainer item)
        {
            if (nodes == null || item == null)
            {
                return;
            }
            foreach (Scl obj in item.Children)
            {
                if (obj.IsClass(SclClassIdNet.CLASSID_LN))
                {
                    TreeListViewNode node = new TreeListViewNode(obj);
                    nodes.Add(node);
                }
                else if (obj.IsClass(SclClassIdNet.CLASSID_LN0))
                {
                    TreeListViewNode node = new TreeListViewNode(obj);
                    node.NoSort = true;
                    nodes.Add(node);
                }
                else if (obj.IsClass(SclClassIdNet.CLASSID_Server))
                {
                    SclServer server = obj as SclServer;
                    if (server != null)
                    {
                        AddLDevice(nodes, server);
                    }
                }
            }
        }

        /// <summary>
        /// Mutually recursive with AddLN: each SclLDevice child is filled by AddLN and kept only if
        /// that added at least one node.
        /// </summary>
        private void AddLDevice(TreeListViewNodeCollection nodes, SclContainer item)
        {
            if (nodes == null || item == null)
            {
                return;
            }

            foreach (Scl obj in item.Children)
            {
                SclLDevice lDevice = obj as SclLDevice;
                if (lDevice == null)
                {
                    continue;
                }
                TreeListViewNode lDeviceNode = new TreeListViewNode(lDevice);
                AddLN(lDeviceNode.Nodes, lDevice);
                if (lDeviceNode.Nodes.Count > 0)
                {
                    nodes.Add(lDeviceNode);
                }
            }
        }
    } // class ContainerSelector
}
