/*
 * Shows a print preview of a formatter's document in a window and passes menu commands (print,
 * page setup, zoom, pages per row, save) to a preview control. The control reports its state back
 * through events, which set the menu checks and enabled flags. The constructor stores the print
 * document and the formatter, then starts a 100 ms timer. The preview control is built on the
 * first tick, attached to the toolbar and panel, and given the print document. Save As lists every
 * formatter that can write files and sends the document to the one matching the chosen name or
 * filter.
 */
using System;
using System.Drawing;
using System.IO;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using Siemens.Energy.UI.Controls;
using Siemens.Energy.UI.Forms;
namespace Siemens.Energy.Printing
{
	/// <summary>
	/// Summary description for FormatterPRNPreviewDialog.
	/// </summary>
	class FormatterPRNPreviewDialog : Siemens.Energy.UI.Forms.EAFormApp
	{
		private Siemens.Energy.UI.Controls.EAPanel panelPreviewControl;
		private ToolStripMenuItem menuItemExit;
		private ToolStripMenuItem menuItemSaveAs;
		/// <summary>
		/// Supplies the document's title and product name, and its culture name is copied onto the
		/// file formatters when saving.
		/// </summary>
		private FormatterPRN m_formatter;
		private FormatterPRNPreviewControl m_PreviewControl;
		private ToolStripMenuItem menuItem1;
		private ToolStripMenuItem menuItem2;
		private ToolStripSeparator menuItem11;
		private ToolStripMenuItem menuItemPrint;
		private ToolStripMenuItem menuItemPageSetup;
		private ToolStripMenuItem menuItemZoomInView;
		private ToolStripMenuItem menuItemZoomOutView;
		private ToolStripMenuItem menuItemSelectPageCount;
		private ToolStripMenuItem menuItemSelectPageCount1;
		private ToolStripMenuItem menuItemSelectPageCount2;
		private ToolStripMenuItem menuItemSelectPageCount3;
		private ToolStripMenuItem menuItemSelectPageCount4;

		private ToolStripMenuItem menuItemZoomContents;
		private ToolStripMenuItem menuItemZoomInContents;
		private ToolStripMenuItem menuItemZoomOutContents;
		private ToolStripMenuItem menuItemZoomContentsPage;
		private ToolStripMenuItem menuItemZoomContents100;
		private ToolStripMenuItem menuItemZoomContents95;
		private ToolStripMenuItem menuItemZoomContents90;
		private ToolStripMenuItem menuItemZoomContents85;
		private ToolStripMenuItem menuItemZoomContents80;
		private ToolStripMenuItem menuItemZoomContents75;
		private ToolStripMenuItem menuItemZoomContents70;
		private ToolStripMenuItem menuItemZoomContents65;
		private ToolStripMenuItem menuItemZoomContents60;
		private ToolStripMenuItem menuItemZoomContents55;
		private ToolStripMenuItem menuItemZoomContents50;
		private ToolStripSeparator menuItem3;

		/// <summary>
		/// Kept only until the preview control takes it; clearing it afterwards makes
		/// ShowPreviewControl do nothing on a repeat call.
		/// </summary>
		private System.Drawing.Printing.PrintDocument m_printDocument = null;
		private System.Windows.Forms.Timer t = null;
        /// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public FormatterPRNPreviewDialog(System.Drawing.Printing.PrintDocument printDocument,FormatterPRN formatter)
		{
			//
			// Required for Windows Form Designer support
			//
            
			m_formatter	= formatter;

			m_printDocument = printDocument;

			InitializeComponent();

			ApplicationName = formatter.Document.ProductName;
		
			ViewAdd(panelPreviewControl,"Preview panel", 0, null, 0);

			SetSideBarVisible(Side.Right,false);
			SetSideBarVisible(Side.Left,false);

			ShowStatusBar = false;

			Text = formatter.Document.Title + " - " +this.Text;
		
			MinimizeBox = false;
			MaximizeBox = false;

			t = new System.Windows.Forms.Timer();

			//
			// Wait so we can set languagepack!
			// Setting a System.Timer to wait before showing PreviewControl.
			// 
			t.Interval = 100;
			// A Forms timer raises Tick on the UI thread, so the handler can create and parent
			// controls directly.
			t.Tick += new EventHandler(t_Tick);
			t.Start();
		}
		private void t_Tick( object sender, EventArgs e)
		{
			// Stopping before doing any work makes the timer fire once; without it the preview
			// would be rebuilt every 100 ms while the document field was still set.
			t.Stop();

			ShowPreviewControl();
		}

		private void ShowPreviewControl()
		{
			if (m_printDocument != null)
			{
				m_PreviewControl = new FormatterPRNPreviewControl(m_formatter);
				m_PreviewControl.InitializeToolBar(ToolBar);
                
				// These handlers keep the page-count checks and the four zoom items' enabled
				// states in step with the control.
				m_PreviewControl.PageColumnCountChanged+=new FormatterPRNPreviewControl.PageColumnCountChangedDelegate(m_PreviewControl_PageColumnCountChanged);
				m_PreviewControl.FunctionsEnabled+=new FormatterPRNPreviewControl.FunctionsEnabledDelegate(m_PreviewControl_FunctionsEnabled);

				m_PreviewControl.PrintPreviewControl.Document = m_printDocument;
				// The control now owns the document; the null also acts as the "already shown"
				// flag tested above.
				m_printDocument = null;

				m_PreviewControl.AddToParent(panelPreviewControl);
				m_PreviewControl.Focus();
			}
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FormatterPRNPreviewDialog));
			this.panelPreviewControl = new Siemens.Energy.UI.Controls.EAPanel();
			this.menuItem2 = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemPrint = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemSaveAs = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem1 = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemZoomInView = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemZoomOutView = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemSelectPageCount = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemSelectPageCount1 = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemSelectPageCount2 = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemSelectPageCount3 = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemSelectPageCount4 = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem11 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItemZoomContents = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemZoomContentsPage = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemZoomContents100 = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemZoomContents95 = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemZoomContents90 = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemZoomContents85 = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemZoomContents80 = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemZoomContents75 = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemZoomContents70 = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemZoomContents65 = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemZoomContents60 = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemZoomContents55 = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemZoomContents50 = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemZoomInContents = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemZoomOutContents = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem3 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItemPageSetup = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemExit = new System.Windows.Forms.ToolStripMenuItem();
			this.SuspendLayout();
			// 
			// panelPreviewControl
			// 
			this.panelPreviewControl.AccessibleDescription = ((string)(resources.GetObject("panelPreviewControl.AccessibleDescription")));
			this.panelPreviewControl.AccessibleName = ((string)(resources.GetObject("panelPreviewControl.AccessibleName")));
			this.panelPreviewControl.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("panelPreviewControl.Anchor")));
			this.panelPreviewControl.AutoScroll = ((bool)(resources.GetObject("panelPreviewControl.AutoScroll")));
			this.panelPreviewControl.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("panelPreviewControl.AutoScrollMargin")));
			this.panelPreviewControl.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("panelPreviewControl.AutoScrollMinSize")));
			this.panelPreviewControl.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelPreviewControl.BackgroundImage")));
			this.panelPreviewControl.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("panelPreviewControl.Dock")));
			this.panelPreviewControl.Enabled = ((bool)(resources.GetObject("panelPreviewControl.Enabled")));
			this.panelPreviewControl.Font = ((System.Drawing.Font)(resources.GetObject("panelPreviewControl.Font")));
			this.panelPreviewControl.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("panelPreviewControl.ImeMode")));
			this.panelPreviewControl.Location = ((System.Drawing.Point)(resources.GetObject("panelPreviewControl.Location")));
			this.panelPreviewControl.Name = "panelPreviewControl";
			this.panelPreviewControl.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("panelPreviewControl.RightToLeft")));
			this.panelPreviewControl.Size = ((System.Drawing.Size)(resources.GetObject("panelPreviewControl.Size")));
			this.panelPreviewControl.TabIndex = ((int)(resources.GetObject("panelPreviewControl.TabIndex")));
			this.panelPreviewControl.Text = resources.GetString("panelPreviewControl.Text");
			this.panelPreviewControl.Visible = ((bool)(resources.GetObject("panelPreviewControl.Visible")));
			// 
			// mainMenu
			// 
			this.MainMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem2,
            this.menuItem1,
            this.menuItemExit});
			this.MainMenu.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("mainMenu.RightToLeft")));
			// 
			// menuItem2
			// 
			this.menuItem2.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemPrint,
            this.menuItemSaveAs});
			this.menuItem2.Enabled = ((bool)(resources.GetObject("menuItem2.Enabled")));
			this.menuItem2.ShortcutKeys = ((System.Windows.Forms.Keys)(resources.GetObject("menuItem2.Shortcut")));
			this.menuItem2.ShowShortcutKeys = ((bool)(resources.GetObject("menuItem2.ShowShortcut")));
			this.menuItem2.Text = resources.GetString("menuItem2.Text");
			this.menuItem2.Visible = ((bool)(resources.GetObject("menuItem2.Visible")));
			// 
			// menuItemPrint
			// 
			this.menuItemPrint.Enabled = ((bool)(resources.GetObject("menuItemPrint.Enabled")));
			this.menuItemPrint.ShortcutKeys = ((System.Windows.Forms.Keys)(resources.GetObject("menuItemPrint.Shortcut")));
			this.menuItemPrint.ShowShortcutKeys = ((bool)(resources.GetObject("menuItemPrint.ShowShortcut")));
			this.menuItemPrint.Text = resources.GetString("menuItemPrint.Text");
			this.menuItemPrint.Visible = ((bool)(resources.GetObject("menuItemPrint.Visible")));
			this.menuItemPrint.Click += new System.EventHandler(this.menuItemPrint_Click);
			// 
			// menuItemSaveAs
			// 
			this.menuItemSaveAs.Enabled = ((bool)(resources.GetObject("menuItemSaveAs.Enabled")));
			this.menuItemSaveAs.ShortcutKeys = ((System.Windows.Forms.Keys)(resources.GetObject("menuItemSaveAs.Shortcut")));
			this.menuItemSaveAs.ShowShortcutKeys = ((bool)(resources.GetObject("menuItemSaveAs.ShowShortcut")));
			this.menuItemSaveAs.Text = resources.GetString("menuItemSaveAs.Text");
			this.menuItemSaveAs.Visible = ((bool)(resources.GetObject("menuItemSaveAs.Visible")));
			this.menuItemSaveAs.Click += new System.EventHandler(this.menuItemSaveAs_Click);
			// 
			// menuItem1
			// 
			this.menuItem1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemZoomInView,
            this.menuItemZoomOutView,
            this.menuItemSelectPageCount,
            this.menuItem11,
            this.menuItemZoomContents,
            this.menuItemZoomInContents,
            this.menuItemZoomOutContents,
            this.menuItem3,
            this.menuItemPageSetup});
			this.menuItem1.Enabled = ((bool)(resources.GetObject("menuItem1.Enabled")));
			this.menuItem1.ShortcutKeys = ((System.Windows.Forms.Keys)(resources.GetObject("menuItem1.Shortcut")));
			this.menuItem1.ShowShortcutKeys = ((bool)(resources.GetObject("menuItem1.ShowShortcut")));
			this.menuItem1.Text = resources.GetString("menuItem1.Text");
			this.menuItem1.Visible = ((bool)(resources.GetObject("menuItem1.Visible")));
			// 
			// menuItemZoomInView
			// 
			this.menuItemZoomInView.Enabled = ((bool)(resources.GetObject("menuItemZoomInView.Enabled")));
			this.menuItemZoomInView.ShortcutKeys = ((System.Windows.Forms.Keys)(resources.GetObject("menuItemZoomInView.Shortcut")));
			this.menuItemZoomInView.ShowShortcutKeys = ((bool)(resources.GetObject("menuItemZoomInView.ShowShortcut")));
			this.menuItemZoomInView.Text = resources.GetString("menuItemZoomInView.Text");
			this.menuItemZoomInView.Visible = ((bool)(resources.GetObject("menuItemZoomInView.Visible")));
			this.menuItemZoomInView.Click += new System.EventHandler(this.menuItemZoomInView_Click);
			// 
			// menuItemZoomOutView
			// 
			this.menuItemZoomOutView.Enabled = ((bool)(resources.GetObject("menuItemZoomOutView.Enabled")));
			this.menuItemZoomOutView.ShortcutKeys = ((System.Windows.Forms.Keys)(resources.GetObject("menuItemZoomOutView.Shortcut")));
			this.menuItemZoomOutView.ShowShortcutKeys = ((bool)(resources.GetObject("menuItemZoomOutView.ShowShortcut")));
			this.menuItemZoomOutView.Text = resources.GetString("menuItemZoomOutView.Text");
			this.menuItemZoomOutView.Visible = ((bool)(resources.GetObject("menuItemZoomOutView.Visible")));
			this.menuItemZoomOutView.Click += new System.EventHandler(this.menuItemZoomOutView_Click);
			// 
			// menuItemSelectPageCount
			// 
			this.menuItemSelectPageCount.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemSelectPageCount1,
            this.menuItemSelectPageCount2,
            this.menuItemSelectPageCount3,
            this.menuItemSelectPageCount4});
			this.menuItemSelectPageCount.Enabled = ((bool)(resources.GetObject("menuItemSelectPageCount.Enabled")));
			this.menuItemSelectPageCount.ShortcutKeys = ((System.Windows.Forms.Keys)(resources.GetObject("menuItemSelectPageCount.Shortcut")));
			this.menuItemSelectPageCount.ShowShortcutKeys = ((bool)(resources.GetObject("menuItemSelectPageCount.ShowShortcut")));
			this.menuItemSelectPageCount.Text = resources.GetString("menuItemSelectPageCount.Text");
			this.menuItemSelectPageCount.Visible = ((bool)(resources.GetObject("menuItemSelectPageCount.Visible")));
			// 
			// menuItemSelectPageCount1
			// 
			this.menuItemSelectPageCount1.Enabled = ((bool)(resources.GetObject("menuItemSelectPageCount1.Enabled")));
			this.menuItemSelectPageCount1.ShortcutKeys = ((System.Windows.Forms.Keys)(resources.GetObject("menuItemSelectPageCount1.Shortcut")));
			this.menuItemSelectPageCount1.ShowShortcutKeys = ((bool)(resources.GetObject("menuItemSelectPageCount1.ShowShortcut")));
			this.menuItemSelectPageCount1.Text = resources.GetString("menuItemSelectPageCount1.Text");
			this.menuItemSelectPageCount1.Visible = ((bool)(resources.GetObject("menuItemSelectPageCount1.Visible")));
			this.menuItemSelectPageCount1.Click += new System.EventHandler(this.menuItemSelectPageCount_Click);
			// 
			// menuItemSelectPageCount2
			// 
			this.menuItemSelectPageCount2.Enabled = ((bool)(resources.GetObject("menuItemSelectPageCount2.Enabled")));
			this.menuItemSelectPageCount2.ShortcutKeys = ((System.Windows.Forms.Keys)(resources.GetObject("menuItemSelectPageCount2.Shortcut")));
			this.menuItemSelectPageCount2.ShowShortcutKeys = ((bool)(resources.GetObject("menuItemSelectPageCount2.ShowShortcut")));
			this.menuItemSelectPageCount2.Text = resources.GetString("menuItemSelectPageCount2.Text");
			this.menuItemSelectPageCount2.Visible = ((bool)(resources.GetObject("menuItemSelectPageCount2.Visible")));
			this.menuItemSelectPageCount2.Click += new System.EventHandler(this.menuItemSelectPageCount_Click);
			// 
			// menuItemSelectPageCount3
			// 
			this.menuItemSelectPageCount3.Enabled = ((bool)(resources.GetObject("menuItemSelectPageCount3.Enabled")));
			this.menuItemSelectPageCount3.ShortcutKeys = ((System.Windows.Forms.Keys)(resources.GetObject("menuItemSelectPageCount3.Shortcut")));
			this.menuItemSelectPageCount3.ShowShortcutKeys = ((bool)(resources.GetObject("menuItemSelectPageCount3.ShowShortcut")));
			this.menuItemSelectPageCount3.Text = resources.GetString("menuItemSelectPageCount3.Text");
			this.menuItemSelectPageCount3.Visible = ((bool)(resources.GetObject("menuItemSelectPageCount3.Visible")));
			this.menuItemSelectPageCount3.Click += new System.EventHandler(this.menuItemSelectPageCount_Click);
			// 
			// menuItemSelectPageCount4
			// 
			this.menuItemSelectPageCount4.Enabled = ((bool)(resources.GetObject("menuItemSelectPageCount4.Enabled")));
			this.menuItemSelectPageCount4.ShortcutKeys = ((System.Windows.Forms.Keys)(resources.GetObject("menuItemSelectPageCount4.Shortcut")));
			this.menuItemSelectPageCount4.ShowShortcutKeys = ((bool)(resources.GetObject("menuItemSelectPageCount4.ShowShortcut")));
			this.menuItemSelectPageCount4.Text = resources.GetString("menuItemSelectPageCount4.Text");
			this.menuItemSelectPageCount4.Visible = ((bool)(resources.GetObject("menuItemSelectPageCount4.Visible")));
			this.menuItemSelectPageCount4.Click += new System.EventHandler(this.menuItemSelectPageCount_Click);
			// 
			// menuItem11
			// 
			this.menuItem11.Enabled = ((bool)(resources.GetObject("menuItem11.Enabled")));
			this.menuItem11.Text = resources.GetString("menuItem11.Text");
			this.menuItem11.Visible = ((bool)(resources.GetObject("menuItem11.Visible")));
			// 
			// menuItemZoomContents
			// 
			this.menuItemZoomContents.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemZoomContentsPage,
            this.menuItemZoomContents100,
            this.menuItemZoomContents95,
            this.menuItemZoomContents90,
            this.menuItemZoomContents85,
            this.menuItemZoomContents80,
            this.menuItemZoomContents75,
            this.menuItemZoomContents70,
            this.menuItemZoomContents65,
            this.menuItemZoomContents60,
            this.menuItemZoomContents55,
            this.menuItemZoomContents50});
			this.menuItemZoomContents.Enabled = ((bool)(resources.GetObject("menuItemZoomContents.Enabled")));
			this.menuItemZoomContents.ShortcutKeys = ((System.Windows.Forms.Keys)(resources.GetObject("menuItemZoomContents.Shortcut")));
			this.menuItemZoomContents.ShowShortcutKeys = ((bool)(resources.GetObject("menuItemZoomContents.ShowShortcut")));
			this.menuItemZoomContents.Text = resources.GetString("menuItemZoomContents.Text");
			this.menuItemZoomContents.Visible = ((bool)(resources.GetObject("menuItemZoomContents.Visible")));
			// 
			// menuItemZoomContentsPage
			// 
			this.menuItemZoomContentsPage.Enabled = ((bool)(resources.GetObject("menuItemZoomContentsPage.Enabled")));
			this.menuItemZoomContentsPage.ShortcutKeys = ((System.Windows.Forms.Keys)(resources.GetObject("menuItemZoomContentsPage.Shortcut")));
			this.menuItemZoomContentsPage.ShowShortcutKeys = ((bool)(resources.GetObject("menuItemZoomContentsPage.ShowShortcut")));
			this.menuItemZoomContentsPage.Text = resources.GetString("menuItemZoomContentsPage.Text");
			this.menuItemZoomContentsPage.Visible = ((bool)(resources.GetObject("menuItemZoomContentsPage.Visible")));
			this.menuItemZoomContentsPage.Click += new System.EventHandler(this.menuItemZoomContentsPage_Click);
			// 
			// menuItemZoomContents100
			// 
			this.menuItemZoomContents100.Enabled = ((bool)(resources.GetObject("menuItemZoomContents100.Enabled")));
			this.menuItemZoomContents100.ShortcutKeys = ((System.Windows.Forms.Keys)(resources.GetObject("menuItemZoomContents100.Shortcut")));
			this.menuItemZoomContents100.ShowShortcutKeys = ((bool)(resources.GetObject("menuItemZoomContents100.ShowShortcut")));
			this.menuItemZoomContents100.Text = resources.GetString("menuItemZoomContents100.Text");
			this.menuItemZoomContents100.Visible = ((bool)(resources.GetObject("menuItemZoomContents100.Visible")));
			this.menuItemZoomContents100.Click += new System.EventHandler(this.menuItemZoomContents_Click);
			// 
			// menuItemZoomContents95
			// 
			this.menuItemZoomContents95.Enabled = ((bool)(resources.GetObject("menuItemZoomContents95.Enabled")));
			this.menuItemZoomContents95.ShortcutKeys = ((System.Windows.Forms.Keys)(resources.GetObject("menuItemZoomContents95.Shortcut")));
			this.menuItemZoomContents95.ShowShortcutKeys = ((bool)(resources.GetObject("menuItemZoomContents95.ShowShortcut")));
			this.menuItemZoomContents95.Text = resources.GetString("menuItemZoomContents95.Text");
			this.menuItemZoomContents95.Visible = ((bool)(resources.GetObject("menuItemZoomContents95.Visible")));
			this.menuItemZoomContents95.Click += new System.EventHandler(this.menuItemZoomContents_Click);
			// 
			// menuItemZoomContents90
			// 
			this.menuItemZoomContents90.Enabled = ((bool)(resources.GetObject("menuItemZoomContents90.Enabled")));
			this.menuItemZoomContents90.ShortcutKeys = ((System.Windows.Forms.Keys)(resources.GetObject("menuItemZoomContents90.Shortcut")));
			this.menuItemZoomContents90.ShowShortcutKeys = ((bool)(resources.GetObject("menuItemZoomContents90.ShowShortcut")));
			this.menuItemZoomContents90.Text = resources.GetString("menuItemZoomContents90.Text");
			this.menuItemZoomContents90.Visible = ((bool)(resources.GetObject("menuItemZoomContents90.Visible")));
			this.menuItemZoomContents90.Click += new System.EventHandler(this.menuItemZoomContents_Click);
			// 
			// menuItemZoomContents85
			// 
			this.menuItemZoomContents85.Enabled = ((bool)(resources.GetObject("menuItemZoomContents85.Enabled")));
			this.menuItemZoomContents85.ShortcutKeys = ((System.Windows.Forms.Keys)(resources.GetObject("menuItemZoomContents85.Shortcut")));
			this.menuItemZoomContents85.ShowShortcutKeys = ((bool)(resources.GetObject("menuItemZoomContents85.ShowShortcut")));
			this.menuItemZoomContents85.Text = resources.GetString("menuItemZoomContents85.Text");
			this.menuItemZoomContents85.Visible = ((bool)(resources.GetObject("menuItemZoomContents85.Visible")));
			this.menuItemZoomContents85.Click += new System.EventHandler(this.menuItemZoomContents_Click);
			// 
			// menuItemZoomContents80
			// 
			this.menuItemZoomContents80.Enabled = ((bool)(resources.GetObject("menuItemZoomContents80.Enabled")));
			this.menuItemZoomContents80.ShortcutKeys = ((System.Windows.Forms.Keys)(resources.GetObject("menuItemZoomContents80.Shortcut")));
			this.menuItemZoomContents80.ShowShortcutKeys = ((bool)(resources.GetObject("menuItemZoomContents80.ShowShortcut")));
			this.menuItemZoomContents80.Text = resources.GetString("menuItemZoomContents80.Text");
			this.menuItemZoomContents80.Visible = ((bool)(resources.GetObject("menuItemZoomContents80.Visible")));
			this.menuItemZoomContents80.Click += new System.EventHandler(this.menuItemZoomContents_Click);
			// 
			// menuItemZoomContents75
			// 
			this.menuItemZoomContents75.Enabled = ((bool)(resources.GetObject("menuItemZoomContents75.Enabled")));
			this.menuItemZoomContents75.ShortcutKeys = ((System.Windows.Forms.Keys)(resources.GetObject("menuItemZoomContents75.Shortcut")));
			this.menuItemZoomContents75.ShowShortcutKeys = ((bool)(resources.GetObject("menuItemZoomContents75.ShowShortcut")));
			this.menuItemZoomContents75.Text = resources.GetString("menuItemZoomContents75.Text");
			this.menuItemZoomContents75.Visible = ((bool)(resources.GetObject("menuItemZoomContents75.Visible")));
			this.menuItemZoomContents75.Click += new System.EventHandler(this.menuItemZoomContents_Click);
			// 
			// menuItemZoomContents70
			// 
			this.menuItemZoomContents70.Enabled = ((bool)(resources.GetObject("menuItemZoomContents70.Enabled")));
			this.menuItemZoomContents70.ShortcutKeys = ((System.Windows.Forms.Keys)(resources.GetObject("menuItemZoomContents70.Shortcut")));
			this.menuItemZoomContents70.ShowShortcutKeys = ((bool)(resources.GetObject("menuItemZoomContents70.ShowShortcut")));
			this.menuItemZoomContents70.Text = resources.GetString("menuItemZoomContents70.Text");
			this.menuItemZoomContents70.Visible = ((bool)(resources.GetObject("menuItemZoomContents70.Visible")));
			this.menuItemZoomContents70.Click += new System.EventHandler(this.menuItemZoomContents_Click);
			// 
			// menuItemZoomContents65
			// 
			this.menuItemZoomContents65.Enabled = ((bool)(resources.GetObject("menuItemZoomContents65.Enabled")));
			this.menuItemZoomContents65.ShortcutKeys = ((System.Windows.Forms.Keys)(resources.GetObject("menuItemZoomContents65.Shortcut")));
			this.menuItemZoomContents65.ShowShortcutKeys = ((bool)(resources.GetObject("menuItemZoomContents65.ShowShortcut")));
			this.menuItemZoomContents65.Text = resources.GetString("menuItemZoomContents65.Text");
			this.menuItemZoomContents65.Visible = ((bool)(resources.GetObject("menuItemZoomContents65.Visible")));
			this.menuItemZoomContents65.Click += new System.EventHandler(this.menuItemZoomContents_Click);
			// 
			// menuItemZoomContents60
			// 
			this.menuItemZoomContents60.Enabled = ((bool)(resources.GetObject("menuItemZoomContents60.Enabled")));
			this.menuItemZoomContents60.ShortcutKeys = ((System.Windows.Forms.Keys)(resources.GetObject("menuItemZoomContents60.Shortcut")));
			this.menuItemZoomContents60.ShowShortcutKeys = ((bool)(resources.GetObject("menuItemZoomContents60.ShowShortcut")));
			this.menuItemZoomContents60.Text = resources.GetString("menuItemZoomContents60.Text");
			this.menuItemZoomContents60.Visible = ((bool)(resources.GetObject("menuItemZoomContents60.Visible")));
			this.menuItemZoomContents60.Click += new System.EventHandler(this.menuItemZoomContents_Click);
			// 
			// menuItemZoomContents55
			// 
			this.menuItemZoomContents55.Enabled = ((bool)(resources.GetObject("menuItemZoomContents55.Enabled")));
			this.menuItemZoomContents55.ShortcutKeys = ((System.Windows.Forms.Keys)(resources.GetObject("menuItemZoomContents55.Shortcut")));
			this.menuItemZoomContents55.ShowShortcutKeys = ((bool)(resources.GetObject("menuItemZoomContents55.ShowShortcut")));
			this.menuItemZoomContents55.Text = resources.GetString("menuItemZoomContents55.Text");
			this.menuItemZoomContents55.Visible = ((bool)(resources.GetObject("menuItemZoomContents55.Visible")));
			this.menuItemZoomContents55.Click += new System.EventHandler(this.menuItemZoomContents_Click);
			// 
			// menuItemZoomContents50
			// 
			this.menuItemZoomContents50.Enabled = ((bool)(resources.GetObject("menuItemZoomContents50.Enabled")));
			this.menuItemZoomContents50.ShortcutKeys = ((System.Windows.Forms.Keys)(resources.GetObject("menuItemZoomContents50.Shortcut")));
			this.menuItemZoomContents50.ShowShortcutKeys = ((bool)(resources.GetObject("menuItemZoomContents50.ShowShortcut")));
			this.menuItemZoomContents50.Text = resources.GetString("menuItemZoomContents50.Text");
			this.menuItemZoomContents50.Visible = ((bool)(resources.GetObject("menuItemZoomContents50.Visible")));
			this.menuItemZoomContents50.Click += new System.EventHandler(this.menuItemZoomContents_Click);
			// 
			// menuItemZoomInContents
			// 
			this.menuItemZoomInContents.Enabled = ((bool)(resources.GetObject("menuItemZoomInContents.Enabled")));
			this.menuItemZoomInContents.ShortcutKeys = ((System.Windows.Forms.Keys)(resources.GetObject("menuItemZoomInContents.Shortcut")));
			this.menuItemZoomInContents.ShowShortcutKeys = ((bool)(resources.GetObject("menuItemZoomInContents.ShowShortcut")));
			this.menuItemZoomInContents.Text = resources.GetString("menuItemZoomInContents.Text");
			this.menuItemZoomInContents.Visible = ((bool)(resources.GetObject("menuItemZoomInContents.Visible")));
			this.menuItemZoomInContents.Click += new System.EventHandler(this.menuItemZoomInContents_Click);
			// 
			// menuItemZoomOutContents
			// 
			this.menuItemZoomOutContents.Enabled = ((bool)(resources.GetObject("menuItemZoomOutContents.Enabled")));
			this.menuItemZoomOutContents.ShortcutKeys = ((System.Windows.Forms.Keys)(resources.GetObject("menuItemZoomOutContents.Shortcut")));
			this.menuItemZoomOutContents.ShowShortcutKeys = ((bool)(resources.GetObject("menuItemZoomOutContents.ShowShortcut")));
			this.menuItemZoomOutContents.Text = resources.GetString("menuItemZoomOutContents.Text");
			this.menuItemZoomOutContents.Visible = ((bool)(resources.GetObject("menuItemZoomOutContents.Visible")));
			this.menuItemZoomOutContents.Click += new System.EventHandler(this.menuItemZoomOutContents_Click);
			// 
			// menuItem3
			// 
			this.menuItem3.Enabled = ((bool)(resources.GetObject("menuItem3.Enabled")));
			this.menuItem3.Text = resources.GetString("menuItem3.Text");
			this.menuItem3.Visible = ((bool)(resources.GetObject("menuItem3.Visible")));
			// 
			// menuItemPageSetup
			// 
			this.menuItemPageSetup.Enabled = ((bool)(resources.GetObject("menuItemPageSetup.Enabled")));
			this.menuItemPageSetup.ShortcutKeys = ((System.Windows.Forms.Keys)(resources.GetObject("menuItemPageSetup.Shortcut")));
			this.menuItemPageSetup.ShowShortcutKeys = ((bool)(resources.GetObject("menuItemPageSetup.ShowShortcut")));
			this.menuItemPageSetup.Text = resources.GetString("menuItemPageSetup.Text");
			this.menuItemPageSetup.Visible = ((bool)(resources.GetObject("menuItemPageSetup.Visible")));
			this.menuItemPageSetup.Click += new System.EventHandler(this.menuItemPageSetup_Click);
			// 
			// menuItemExit
			// 
			this.menuItemExit.Enabled = ((bool)(resources.GetObject("menuItemExit.Enabled")));
			this.menuItemExit.ShortcutKeys = ((System.Windows.Forms.Keys)(resources.GetObject("menuItemExit.Shortcut")));
			this.menuItemExit.ShowShortcutKeys = ((bool)(resources.GetObject("menuItemExit.ShowShortcut")));
			this.menuItemExit.Text = resources.GetString("menuItemExit.Text");
			this.menuItemExit.Visible = ((bool)(resources.GetObject("menuItemExit.Visible")));
			this.menuItemExit.Click += new System.EventHandler(this.menuItemExit_Click);
			// 
			// FormatterPRNPreviewDialog
			// 
			this.AccessibleDescription = ((string)(resources.GetObject("$this.AccessibleDescription")));
			this.AccessibleName = ((string)(resources.GetObject("$this.AccessibleName")));
			this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
			this.Controls.Add(this.panelPreviewControl);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
			this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
			this.Name = "FormatterPRNPreviewDialog";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
			this.Text = resources.GetString("$this.Text");
			this.ResumeLayout(false);

		}
		#endregion

		private void menuItemExit_Click(object sender, System.EventArgs e)
		{
			Close();
		}



		private void menuItemSaveAs_Click(object sender, System.EventArgs e)
		{
			SaveFileDialog saveFileDialog = new SaveFileDialog();

			saveFileDialog.RestoreDirectory = true;

			FormatterFactory factory = new FormatterFactory();
			
			saveFileDialog.FilterIndex = 1;

			ArrayList fileFormatters = new ArrayList();

			System.Text.StringBuilder filter = new System.Text.StringBuilder();

			string extension;
            // Only formatters implementing IFormatterToFile are kept, and fileFormatters is filled
            // in the same order as the filter entries. That way the dialog's 1-based FilterIndex
            // maps to fileFormatters[FilterIndex-1].
            foreach (IFormatter f in factory.Formatters.Values)
            {
				IFormatterToFile fileFormatter = f as IFormatterToFile;

				if (fileFormatter != null)
				{
					extension = fileFormatter.FileExtension;

					fileFormatters.Add(fileFormatter);

					if (filter.Length > 0)
					{
						filter.Append("|");
					}

					// The culture is copied before Text is read, so the filter label comes from
					// the same culture as the previewed formatter.
					fileFormatter.CurrentUICultureName = m_formatter.CurrentUICultureName;

					// retrive the formatter's invariant text
					string formatterInvariantText = fileFormatter.Text;

					filter.Append(formatterInvariantText);
						
					// Each entry becomes "label|*" followed by the extension. Two file formatters
					// give "A|*x|B|*y", with entries joined by the single bar added above.
					filter.Append("|*");
						
					filter.Append(extension);
				}                  
			}          
			            
			saveFileDialog.Filter = filter.ToString();

			// The document title is the suggested name, and the loop below strips every character
			// Path reports as invalid in a file name.
			saveFileDialog.FileName = m_formatter.Document.Title;

			char[] filenamechars;

			// Cancel leaves through the break; an accepted name returns as soon as a formatter has
			// written the file.
			while (true)
			{
				filenamechars = System.IO.Path.GetInvalidFileNameChars();

				foreach (char chr in filenamechars)
				{
					saveFileDialog.FileName = saveFileDialog.FileName.Replace(chr.ToString(), "");
				}

				if (saveFileDialog.ShowDialog(this) == DialogResult.OK)
				{
					foreach (IFormatterToFile fileFormatter in fileFormatters)
					{
						// A name that already ends with a known extension is written unchanged.
						// The first formatter in list order whose extension matches wins, and the
						// comparison is case-sensitive.
						if (saveFileDialog.FileName.EndsWith(fileFormatter.FileExtension))
						{
							fileFormatter.PrintToFile(saveFileDialog.FileName, m_formatter.Document);
							return;
						}
					}
					// Otherwise the extension of the filter entry the user picked is appended. For
					// example, "Report" with the second entry selected is written as "Report" plus
					// that formatter's extension.
					foreach (IFormatterToFile fileFormatter in fileFormatters)
					{
						if (fileFormatter.FileExtension == (fileFormatters[saveFileDialog.FilterIndex-1] as IFormatterToFile).FileExtension)
						{
							fileFormatter.PrintToFile(saveFileDialog.FileName + fileFormatter.FileExtension, m_formatter.Document);
							return;
						}
					}
				}
				else
				{
					break;
				}
			}
		}

		private void menuItemPrint_Click(object sender, System.EventArgs e)
		{
			m_PreviewControl.Print();
		}

		private void menuItemPageSetup_Click(object sender, System.EventArgs e)
		{
			m_PreviewControl.PageSetup();
		}

		private void menuItemSelectPageCount_Click(object sender, System.EventArgs e)
		{
			ToolStripMenuItem item = sender as ToolStripMenuItem;

			// Leading and trailing '&' are trimmed, then only the first character is parsed. "&3
			// pages" becomes "3 pages", then "3", giving 3, so only single-digit counts work.
			m_PreviewControl.SetPagesColumnCount(Convert.ToInt32(item.Text.Trim(new char[] {'&'}).Trim().Substring(0,1),10));
		}

		private void menuItemZoomOutView_Click(object sender, System.EventArgs e)
		{
			m_PreviewControl.ZoomOutView();
		}

		private void menuItemZoomInView_Click(object sender, System.EventArgs e)
		{
			m_PreviewControl.ZoomInView();
		}

		private void menuItemZoomOutContents_Click(object sender, System.EventArgs e)
		{
			m_PreviewControl.ZoomOutContents();
		}

		private void menuItemZoomInContents_Click(object sender, System.EventArgs e)
		{
			m_PreviewControl.ZoomInContents();
		}

		private void menuItemZoomContents_Click(object sender, System.EventArgs e)
		{
			ToolStripMenuItem item = sender as ToolStripMenuItem;

			// Both '%' and '&' are trimmed from the ends, then spaces. "&75 %" becomes "75 ", then
			// "75", giving 75. Any text that is not a whole number after this throws
			// FormatException.
			m_PreviewControl.ZoomContents(Convert.ToInt32(item.Text.Trim(new char[] {'%','&'}).Trim(),10));
		}

		private void menuItemZoomContentsPage_Click(object sender, System.EventArgs e)
		{
			m_PreviewControl.ZoomContentsPage();
		}

		private void m_PreviewControl_PageColumnCountChanged(int currentColumnCount)
		{
			// Exactly one item is checked for counts 1 to 4, and any other count leaves all four
			// unchecked.
			switch (currentColumnCount)
			{
				case 1:
					menuItemSelectPageCount1.Checked = true;
					menuItemSelectPageCount2.Checked = false;
					menuItemSelectPageCount3.Checked = false;
					menuItemSelectPageCount4.Checked = false;
					break;
				case 2:
					menuItemSelectPageCount1.Checked = false;
					menuItemSelectPageCount2.Checked = true;
					menuItemSelectPageCount3.Checked = false;
					menuItemSelectPageCount4.Checked = false;
					break;
				case 3:
					menuItemSelectPageCount1.Checked = false;
					menuItemSelectPageCount2.Checked = false;
					menuItemSelectPageCount3.Checked = true;
					menuItemSelectPageCount4.Checked = false;
					break;
				case 4:
					menuItemSelectPageCount1.Checked = false;
					menuItemSelectPageCount2.Checked = false;
					menuItemSelectPageCount3.Checked = false;
					menuItemSelectPageCount4.Checked = true;
					break;
				default:
					menuItemSelectPageCount1.Checked = false;
					menuItemSelectPageCount2.Checked = false;
					menuItemSelectPageCount3.Checked = false;
					menuItemSelectPageCount4.Checked = false;
					break;
			}
		}

		/// <summary>
		/// Each flag maps one-to-one onto the matching menu item, so the menu matches the control's
		/// current zoom limits.
		/// </summary>
		private void m_PreviewControl_FunctionsEnabled(bool ZoomInView, bool ZoomOutView, bool ZoomInContents, bool ZoomOutContents)
		{
			menuItemZoomInView.Enabled		= ZoomInView;
			menuItemZoomOutView.Enabled		= ZoomOutView;
			menuItemZoomInContents.Enabled = ZoomInContents;
			menuItemZoomOutContents.Enabled= ZoomOutContents;
		}

		private void menuItemDebugExport_Click(object sender, System.EventArgs e)
		{
		}

		private void menuItemDebugImport_Click(object sender, System.EventArgs e)
		{
		}

		
	}
}
