/*
 * Hosts a PagePreviewControl for a FormatterPRN and adds a toolbar and menus with two kinds of
 * zoom. View zoom changes only the preview's Zoom and repaints with Invalidate. Content zoom
 * changes Formatter.ScalingFactor around a Reset call and then calls InvalidatePreview. Every time
 * the preview is invalidated, printPreviewControl_Invalidated raises FunctionsEnabled, which
 * enables or disables the zoom buttons, and it re-checks the menu item for the current page column
 * count (1 to 4). InitializeToolBar must be called before toolbar clicks reach the zoom, print and
 * page setup methods.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using System.Text;

using Siemens.Energy.UI.Controls;


namespace Siemens.Energy.Printing
{
	/// <summary>
	/// Summary description for FormatterPRNPreviewControl.
	/// </summary>
	internal class FormatterPRNPreviewControl : EAUserControl
	{
        /// <summary>
        /// The four flags say whether each zoom direction is still allowed.
        /// printPreviewControl_Invalidated computes them from the current view zoom, the scaling
        /// factor and the page count.
        /// </summary>
        public delegate void FunctionsEnabledDelegate(Boolean ZoomInView,
                        Boolean ZoomOutView,
                        Boolean ZoomInContents,
                        Boolean ZoomOutContents);
        /// <summary>
        /// SetPagesColumnCount raises this with the new count (1 to 4) before it applies the count
        /// to the preview.
        /// </summary>
        public delegate void PageColumnCountChangedDelegate(int currentColumnCount);
        /// <summary>
        /// The constructor subscribes FormatterPRNPreviewControl_FunctionsEnabled, so this event
        /// already has a handler when printPreviewControl_Invalidated raises it without a null
        /// check.
        /// </summary>
        public event FunctionsEnabledDelegate FunctionsEnabled;
        public event PageColumnCountChangedDelegate PageColumnCountChanged;

        /// <summary>
        /// Built in the constructor from the same formatter, before InitializeComponent runs. It is
        /// then docked to fill panelPreviewControl.
        /// </summary>
        private PagePreviewControl	    printPreviewControl;

        /// <summary>
        /// Fixed culture so the "NN%" labels built in the constructor and parsed in
        /// menuItemDefault_Click use the same number format whatever the user's culture is.
        /// </summary>
        private CultureInfo dataCulture = new CultureInfo("en-US");
        private ToolStrip mainToolstrip;
        private ToolStripButton toolBarButtonZoomIn;
        private ToolStripButton toolBarButtonZoomOut;
        private ToolStripSeparator Separator1;
        private ToolStripButton toolBarButtonPrint;
        private ToolStripButton toolBarButtonPageSetup;
        private Panel panelPreviewControl;
        private ToolStripDropDownButton toolBarButtonPages;
        /// <summary>
        /// Slot i holds the item for i+1 columns. Code indexes it with Columns - 1, so the
        /// preview's column count must stay between 1 and 4.
        /// </summary>
        private ToolStripMenuItem[]     menuItemPages = new ToolStripMenuItem[4];
        /// <summary>
        /// Images are added in a fixed order in the constructor, and the toolbar buttons'
        /// ImageIndex values from resources refer to positions in that order.
        /// </summary>
        public System.Windows.Forms.ImageList imageList16_16;
        private ToolStripSeparator Separator3;
        private ToolStripButton toolBarButtonZoomInContents;
        private ToolStripButton toolBarButtonZoomOutContents;
        private ToolStripDropDownButton toolBarButtonZoomFitContents;
        private ToolStripMenuItem menuItemDefault;
        private ToolStripMenuItem menuItemPageWidth;
        private System.ComponentModel.IContainer components;

		public FormatterPRNPreviewControl(FormatterPRN formatter)
        {
            this.Formatter = formatter;
            this.printPreviewControl = new PagePreviewControl(formatter);

            // This call is required by the Windows Form Designer.
			InitializeComponent();

            // Subscribed before the preview can be invalidated, so the first FunctionsEnabled call
            // already updates the buttons.
            this.FunctionsEnabled += new FunctionsEnabledDelegate(FormatterPRNPreviewControl_FunctionsEnabled);

            // create image list and view options menu.
            this.printPreviewControl.Dock = DockStyle.Fill;
            this.printPreviewControl.Location = new System.Drawing.Point(0, 0);
            this.printPreviewControl.Name = "printPreviewControl";
            this.panelPreviewControl.Controls.Add(this.printPreviewControl);
            // The labels mirror the column counts 1 to 4, and each handler passes its own count to
            // SetPagesColumnCount.
            this.menuItemPages[0] = new ToolStripMenuItem("1", null, new EventHandler(menuItemPages1_Click));
            this.menuItemPages[1] = new ToolStripMenuItem("2*2", null, new EventHandler(menuItemPages2_Click));
            this.menuItemPages[2] = new ToolStripMenuItem("3*3", null, new EventHandler(menuItemPages3_Click));
            this.menuItemPages[3] = new ToolStripMenuItem("4*4", null, new EventHandler(menuItemPages4_Click));
            toolBarButtonPages.DropDownItems.AddRange(new ToolStripItem[]{
                this.menuItemPages[0],
                this.menuItemPages[1],
                this.menuItemPages[2],
                this.menuItemPages[3]});

            // Adds ten items (95%, 90%, … 50%) after the two items set up in InitializeComponent.
            // They all share a handler that reads the percentage back from the label text.
            for (int percentage = 95; percentage >= 50; percentage -= 5)
            {
                ToolStripMenuItem menuItem = new ToolStripMenuItem(percentage.ToString(dataCulture) + "%",
                    null,
                    new EventHandler(menuItemDefault_Click));
                toolBarButtonZoomFitContents.DropDownItems.Add(menuItem);
            }
            // menuItemDefault shares the percentage handler, which strips '%' and converts the
            // rest with Convert.ToInt32. Its resource text therefore has to parse as an integer in
            // en-US format.
            menuItemDefault.Click += new EventHandler(menuItemDefault_Click);
            menuItemPageWidth.Click += new EventHandler(menuItemPageWidth_Click);

            // Read name of dll module and check if the pic-files exist in the following directory "pics"
            FileInfo myModuleInfo = new FileInfo(this.GetType().Assembly.Location);
            // Only this one file decides which branch runs. Both branches add exactly 14 images,
            // so image indices 0 to 13 exist either way.
            if (!File.Exists(myModuleInfo.Directory.FullName + Path.DirectorySeparatorChar + "pics" + Path.DirectorySeparatorChar + "Zoom_Out.PNG"))
            {
                MessageBox.Show("Missing installation " + "'" + myModuleInfo.Directory.FullName + "\\pics\\" + "*.png'");
                // One 1×1 bitmap is reused for all 14 slots, so toolbar buttons show an empty
                // image instead of failing on an index.
                Bitmap missingPicture = new Bitmap(1, 1);
                this.imageList16_16.Images.Add(missingPicture);
                this.imageList16_16.Images.Add(missingPicture);
                this.imageList16_16.Images.Add(missingPicture);
                this.imageList16_16.Images.Add(missingPicture);
                this.imageList16_16.Images.Add(missingPicture);
                this.imageList16_16.Images.Add(missingPicture);
                this.imageList16_16.Images.Add(missingPicture);
                this.imageList16_16.Images.Add(missingPicture);
                this.imageList16_16.Images.Add(missingPicture);
                this.imageList16_16.Images.Add(missingPicture);
                this.imageList16_16.Images.Add(missingPicture);
                this.imageList16_16.Images.Add(missingPicture);
                this.imageList16_16.Images.Add(missingPicture);
                this.imageList16_16.Images.Add(missingPicture);
            }
            else
            {
                // Each icon is read from the "pics" folder beside the assembly. The Icon
                // constructor throws if one of these files cannot be opened.
                Icon Zoom_In = new Icon(myModuleInfo.Directory.FullName + Path.DirectorySeparatorChar + "pics" + Path.DirectorySeparatorChar + "FunctionToolbar_ZoomIn.ico");
                Icon Zoom_Out = new Icon(myModuleInfo.Directory.FullName + Path.DirectorySeparatorChar + "pics" + Path.DirectorySeparatorChar + "FunctionToolbar_ZoomOut.ico");
                Icon print_page = new Icon(myModuleInfo.Directory.FullName + Path.DirectorySeparatorChar + "pics" + Path.DirectorySeparatorChar + "FunctionToolbar_PrintPage.ico");
                Icon print_pages = new Icon(myModuleInfo.Directory.FullName + Path.DirectorySeparatorChar + "pics" + Path.DirectorySeparatorChar + "FunctionToolbar_PrintPages.ico");
                Icon print_pages_overlap = new Icon(myModuleInfo.Directory.FullName + Path.DirectorySeparatorChar + "pics" + Path.DirectorySeparatorChar + "FunctionToolbar_PrintPages.ico");
                Icon print_pages_fit_one_page = new Icon(myModuleInfo.Directory.FullName + Path.DirectorySeparatorChar + "pics" + Path.DirectorySeparatorChar + "FunctionToolbar_PrintPages.ico");
                Icon print = new Icon(myModuleInfo.Directory.FullName + Path.DirectorySeparatorChar + "pics" + Path.DirectorySeparatorChar + "FunctionToolbar_PRINT.ico");
                Icon page_setup = new Icon(myModuleInfo.Directory.FullName + Path.DirectorySeparatorChar + "pics" + Path.DirectorySeparatorChar + "FunctionToolbar_PrintLayout.ico");
                Icon next_page = new Icon(myModuleInfo.Directory.FullName + Path.DirectorySeparatorChar + "pics" + Path.DirectorySeparatorChar + "FunctionToolbar_Next.ico");
                Icon last_page = new Icon(myModuleInfo.Directory.FullName + Path.DirectorySeparatorChar + "pics" + Path.DirectorySeparatorChar + "FunctionToolbar_Previous.ico");

                Icon scale_in = new Icon(myModuleInfo.Directory.FullName + Path.DirectorySeparatorChar + "pics" + Path.DirectorySeparatorChar + "FunctionToolbar_ScaleIn.ico");
                Icon scale_out = new Icon(myModuleInfo.Directory.FullName + Path.DirectorySeparatorChar + "pics" + Path.DirectorySeparatorChar + "FunctionToolbar_ScaleOut.ico");
                Icon scale_min = new Icon(myModuleInfo.Directory.FullName + Path.DirectorySeparatorChar + "pics" + Path.DirectorySeparatorChar + "FunctionToolbar_Scale.ico");
                Icon scale_fit = new Icon(myModuleInfo.Directory.FullName + Path.DirectorySeparatorChar + "pics" + Path.DirectorySeparatorChar + "FunctionToolbar_ScaleFit.ico");

                // The Add order fixes the indices: Zoom_In is 0, Zoom_Out is 1, and so on up to
                // scale_fit at 13.
                this.imageList16_16.Images.Add(Zoom_In);
                this.imageList16_16.Images.Add(Zoom_Out);
                this.imageList16_16.Images.Add(print_page);
                this.imageList16_16.Images.Add(print_pages);
                this.imageList16_16.Images.Add(print_pages_overlap);
                this.imageList16_16.Images.Add(print_pages_fit_one_page);
                this.imageList16_16.Images.Add(print);
                this.imageList16_16.Images.Add(page_setup);
                this.imageList16_16.Images.Add(next_page);
                this.imageList16_16.Images.Add(last_page);
                this.imageList16_16.Images.Add(scale_in);
                this.imageList16_16.Images.Add(scale_out);
                this.imageList16_16.Images.Add(scale_min);
                this.imageList16_16.Images.Add(scale_fit);
            }

            // From here on, every repaint request on the preview refreshes the button states and
            // the column check mark.
            this.printPreviewControl.Invalidated += new InvalidateEventHandler(printPreviewControl_Invalidated);
        }
		/// <summary>
        /// Clean up any resources being used.
        /// </summary>
		protected override void Dispose(bool disposing)
        {
            // The container that owns imageList16_16 is disposed only on an explicit Dispose, not
            // from the finalizer path.
            if (disposing)
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #region Code generated by the Windows Forms designer
		/// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FormatterPRNPreviewControl));
            this.toolBarButtonPrint = new System.Windows.Forms.ToolStripButton();
            this.toolBarButtonPageSetup = new System.Windows.Forms.ToolStripButton();
            this.Separator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolBarButtonZoomIn = new System.Windows.Forms.ToolStripButton();
            this.toolBarButtonZoomOut = new System.Windows.Forms.ToolStripButton();
            this.toolBarButtonPages = new System.Windows.Forms.ToolStripDropDownButton();
            this.Separator3 = new System.Windows.Forms.ToolStripSeparator();
            this.toolBarButtonZoomFitContents = new System.Windows.Forms.ToolStripDropDownButton();
            this.toolBarButtonZoomInContents = new System.Windows.Forms.ToolStripButton();
            this.toolBarButtonZoomOutContents = new System.Windows.Forms.ToolStripButton();
            this.imageList16_16 = new System.Windows.Forms.ImageList(this.components);
            this.menuItemPageWidth = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemDefault = new System.Windows.Forms.ToolStripMenuItem();
            this.panelPreviewControl = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // toolBarButtonPrint
            // 
            this.toolBarButtonPrint.Enabled = ((bool)(resources.GetObject("toolBarButtonPrint.Enabled")));
            this.toolBarButtonPrint.ImageIndex = ((int)(resources.GetObject("toolBarButtonPrint.ImageIndex")));
            this.toolBarButtonPrint.Text = resources.GetString("toolBarButtonPrint.Text");
            this.toolBarButtonPrint.ToolTipText = resources.GetString("toolBarButtonPrint.ToolTipText");
            this.toolBarButtonPrint.Visible = ((bool)(resources.GetObject("toolBarButtonPrint.Visible")));
            // 
            // toolBarButtonPageSetup
            // 
            this.toolBarButtonPageSetup.Enabled = ((bool)(resources.GetObject("toolBarButtonPageSetup.Enabled")));
            this.toolBarButtonPageSetup.ImageIndex = ((int)(resources.GetObject("toolBarButtonPageSetup.ImageIndex")));
            this.toolBarButtonPageSetup.Text = resources.GetString("toolBarButtonPageSetup.Text");
            this.toolBarButtonPageSetup.ToolTipText = resources.GetString("toolBarButtonPageSetup.ToolTipText");
            this.toolBarButtonPageSetup.Visible = ((bool)(resources.GetObject("toolBarButtonPageSetup.Visible")));
            // 
            // Separator1
            // 
            this.Separator1.Enabled = ((bool)(resources.GetObject("Separator1.Enabled")));
            this.Separator1.ImageIndex = ((int)(resources.GetObject("Separator1.ImageIndex")));
            this.Separator1.Text = resources.GetString("Separator1.Text");
            this.Separator1.ToolTipText = resources.GetString("Separator1.ToolTipText");
            this.Separator1.Visible = ((bool)(resources.GetObject("Separator1.Visible")));
            // 
            // toolBarButtonZoomIn
            // 
            this.toolBarButtonZoomIn.Enabled = ((bool)(resources.GetObject("toolBarButtonZoomIn.Enabled")));
            this.toolBarButtonZoomIn.ImageIndex = ((int)(resources.GetObject("toolBarButtonZoomIn.ImageIndex")));
            this.toolBarButtonZoomIn.Text = resources.GetString("toolBarButtonZoomIn.Text");
            this.toolBarButtonZoomIn.ToolTipText = resources.GetString("toolBarButtonZoomIn.ToolTipText");
            this.toolBarButtonZoomIn.Visible = ((bool)(resources.GetObject("toolBarButtonZoomIn.Visible")));
            // 
            // toolBarButtonZoomOut
            // 
            this.toolBarButtonZoomOut.Enabled = ((bool)(resources.GetObject("toolBarButtonZoomOut.Enabled")));
            this.toolBarButtonZoomOut.ImageIndex = ((int)(resources.GetObject("toolBarButtonZoomOut.ImageIndex")));
            this.toolBarButtonZoomOut.Text = resources.GetString("toolBarButtonZoomOut.Text");
            this.toolBarButtonZoomOut.ToolTipText = resources.GetString("toolBarButtonZoomOut.ToolTipText");
            this.toolBarButtonZoomOut.Visible = ((bool)(resources.GetObject("toolBarButtonZoomOut.Visible")));
            // 
            // toolBarButtonPages
            // 
            this.toolBarButtonPages.Enabled = ((bool)(resources.GetObject("toolBarButtonPages.Enabled")));
            this.toolBarButtonPages.ImageIndex = ((int)(resources.GetObject("toolBarButtonPages.ImageIndex")));
            this.toolBarButtonPages.Text = resources.GetString("toolBarButtonPages.Text");
            this.toolBarButtonPages.ToolTipText = resources.GetString("toolBarButtonPages.ToolTipText");
            this.toolBarButtonPages.Visible = ((bool)(resources.GetObject("toolBarButtonPages.Visible")));
            // 
            // Separator3
            // 
            this.Separator3.Enabled = ((bool)(resources.GetObject("Separator3.Enabled")));
            this.Separator3.ImageIndex = ((int)(resources.GetObject("Separator3.ImageIndex")));
            this.Separator3.Text = resources.GetString("Separator3.Text");
            this.Separator3.ToolTipText = resources.GetString("Separator3.ToolTipText");
            this.Separator3.Visible = ((bool)(resources.GetObject("Separator3.Visible")));
            // 
            // toolBarButtonZoomFitContents
            // 
            this.toolBarButtonZoomFitContents.Enabled = ((bool)(resources.GetObject("toolBarButtonZoomFitContents.Enabled")));
            this.toolBarButtonZoomFitContents.ImageIndex = ((int)(resources.GetObject("toolBarButtonZoomFitContents.ImageIndex")));
            this.toolBarButtonZoomFitContents.Text = resources.GetString("toolBarButtonZoomFitContents.Text");
            this.toolBarButtonZoomFitContents.ToolTipText = resources.GetString("toolBarButtonZoomFitContents.ToolTipText");
            this.toolBarButtonZoomFitContents.Visible = ((bool)(resources.GetObject("toolBarButtonZoomFitContents.Visible")));
            // 
            // toolBarButtonZoomInContents
            // 
            this.toolBarButtonZoomInContents.Enabled = ((bool)(resources.GetObject("toolBarButtonZoomInContents.Enabled")));
            this.toolBarButtonZoomInContents.ImageIndex = ((int)(resources.GetObject("toolBarButtonZoomInContents.ImageIndex")));
            this.toolBarButtonZoomInContents.Text = resources.GetString("toolBarButtonZoomInContents.Text");
            this.toolBarButtonZoomInContents.ToolTipText = resources.GetString("toolBarButtonZoomInContents.ToolTipText");
            this.toolBarButtonZoomInContents.Visible = ((bool)(resources.GetObject("toolBarButtonZoomInContents.Visible")));
            // 
            // toolBarButtonZoomOutContents
            // 
            this.toolBarButtonZoomOutContents.Enabled = ((bool)(resources.GetObject("toolBarButtonZoomOutContents.Enabled")));
            this.toolBarButtonZoomOutContents.ImageIndex = ((int)(resources.GetObject("toolBarButtonZoomOutContents.ImageIndex")));
            this.toolBarButtonZoomOutContents.Text = resources.GetString("toolBarButtonZoomOutContents.Text");
            this.toolBarButtonZoomOutContents.ToolTipText = resources.GetString("toolBarButtonZoomOutContents.ToolTipText");
            this.toolBarButtonZoomOutContents.Visible = ((bool)(resources.GetObject("toolBarButtonZoomOutContents.Visible")));
            // 
            // imageList16_16
            // 
            this.imageList16_16.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imageList16_16.ImageSize = ((System.Drawing.Size)(resources.GetObject("imageList16_16.ImageSize")));
            this.imageList16_16.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // toolBarButtonZoomFitContents.DropDownItems
            // 
            this.toolBarButtonZoomFitContents.DropDownItems.AddRange(
                new System.Windows.Forms.ToolStripItem[]{
                this.menuItemPageWidth, this.menuItemDefault});
            // 
            // menuItemPageWidth
            // 
            this.menuItemPageWidth.Enabled = ((bool)(resources.GetObject("menuItemPageWidth.Enabled")));
            this.menuItemPageWidth.ShortcutKeys = ((System.Windows.Forms.Keys)(resources.GetObject("menuItemPageWidth.Shortcut")));
            this.menuItemPageWidth.ShowShortcutKeys = ((bool)(resources.GetObject("menuItemPageWidth.ShowShortcut")));
            this.menuItemPageWidth.Text = resources.GetString("menuItemPageWidth.Text");
            this.menuItemPageWidth.Visible = ((bool)(resources.GetObject("menuItemPageWidth.Visible")));
            // 
            // menuItemDefault
            // 
            this.menuItemDefault.Enabled = ((bool)(resources.GetObject("menuItemDefault.Enabled")));
            this.menuItemDefault.ShortcutKeys = ((System.Windows.Forms.Keys)(resources.GetObject("menuItemDefault.Shortcut")));
            this.menuItemDefault.ShowShortcutKeys = ((bool)(resources.GetObject("menuItemDefault.ShowShortcut")));
            this.menuItemDefault.Text = resources.GetString("menuItemDefault.Text");
            this.menuItemDefault.Visible = ((bool)(resources.GetObject("menuItemDefault.Visible")));
            // 
            // panelPreviewControl
            // 
            this.panelPreviewControl.AccessibleDescription = resources.GetString("panelPreviewControl.AccessibleDescription");
            this.panelPreviewControl.AccessibleName = resources.GetString("panelPreviewControl.AccessibleName");
            this.panelPreviewControl.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("panelPreviewControl.Anchor")));
            this.panelPreviewControl.AutoScroll = ((bool)(resources.GetObject("panelPreviewControl.AutoScroll")));
            this.panelPreviewControl.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("panelPreviewControl.AutoScrollMargin")));
            this.panelPreviewControl.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("panelPreviewControl.AutoScrollMinSize")));
            this.panelPreviewControl.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelPreviewControl.BackgroundImage")));
            this.panelPreviewControl.BorderStyle = System.Windows.Forms.BorderStyle.None;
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
            // FormatterPRNPreviewControl
            // 
            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.Controls.Add(this.panelPreviewControl);
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.Name = "FormatterPRNPreviewControl";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
            this.ResumeLayout(false);
        }
        #endregion

        public PagePreviewControl PrintPreviewControl
        {
            get { return printPreviewControl; }
        }

        /// <summary>
        /// The control is sized to the parent first, then added, then follows later resizes through
        /// the Resize subscription.
        /// </summary>
        public void AddToParent(Control parentControl)
        {
            parentControl_Resize(parentControl, null);
            parentControl.Controls.Add(this);
            parentControl.Resize += new EventHandler(parentControl_Resize);
        }

        /// <summary>
        /// The sender must be a Control, because the cast throws otherwise. For example, an 800×600
        /// parent gives a 799×599 control.
        /// </summary>
        private void parentControl_Resize(object sender, EventArgs e)
        {
            Control parent = (Control)sender;
            this.Size = new Size(parent.Size.Width - 1, parent.Size.Height - 1);
        }

        /// <summary>
        /// Zoom-in view stays enabled while Zoom is below 4, and zoom-out view while it is above
        /// 0.2. Content zoom-in stays enabled while ScalingFactor is below 2, and zoom-out while it
        /// is above 0.4. All four are false when there are no pages. Example: Zoom 2 doubled to 4
        /// disables zoom in.
        /// </summary>
        void printPreviewControl_Invalidated(object sender, InvalidateEventArgs e)
        {
            this.FunctionsEnabled(this.PageCount > 0
                                  && printPreviewControl.Zoom < 4,
                                  this.PageCount > 0
                                  && printPreviewControl.Zoom > 0.2,
                                  this.PageCount > 0
                                  && Formatter.ScalingFactor < 2,
                                  this.PageCount > 0
                                  && Formatter.ScalingFactor > 0.4);
            // Content zoom clears the current column item. Here it is checked again through
            // SetPagesColumnCount, whose Invalidate brings execution back to this handler with the
            // item now checked, so the recursion stops after one round.
            if (!menuItemPages[printPreviewControl.Columns - 1].Checked
                && this.PageCount > 0)
            {
                this.SetPagesColumnCount(printPreviewControl.Columns);
            }
        }

        /// <summary>
        /// Setting this only swaps the stored formatter. The preview control keeps the formatter it
        /// received in the constructor.
        /// </summary>
        public FormatterPRN Formatter
        {
            get
            {
                return this.m_Formatter;
            }
            set
            {
                this.m_Formatter = value;
            }
        }

        private FormatterPRN m_Formatter;
        
        /// <summary>
        /// Returns 0 when no formatter is set, which makes every enable flag in
        /// printPreviewControl_Invalidated false.
        /// </summary>
        public int PageCount
        {
            get
            {
                if (this.m_Formatter == null)
                {
                    return 0;
                }
                else
                    return this.m_Formatter.PageCount;
            }
        }

        private void ScaleToFitContents()
        {
            // The fit scale is read before Reset and assigned after it. This is the same order the
            // content-zoom methods use to carry a factor across Reset.
            float ScalingFactor = this.m_Formatter.CalculateFitToPageScale();
            this.m_Formatter.Reset();
            this.Formatter.ScalingFactor = ScalingFactor;
            this.printPreviewControl.InvalidatePreview();
        }


        private void menuItemDefault_Click(object sender, System.EventArgs e)
        {
            // Example: the label "85%" becomes "85", then 85, and ZoomContents(85) sets the
            // scaling factor to 0.85.
            ToolStripMenuItem menuItem = (sender as ToolStripMenuItem);
            string percentageText = menuItem.Text.TrimEnd(new char[] { '%' }).Trim();
            this.ZoomContents(Convert.ToInt32(percentageText, dataCulture));
        }

        private void menuItemPageWidth_Click(object sender, System.EventArgs e)
        {
            this.ScaleToFitContents();
        }

        /// <summary>
        /// cols must be 1 to 4, or the array index throws. The method unchecks all four items,
        /// checks one, notifies listeners, then sets Columns and invalidates, which runs
        /// printPreviewControl_Invalidated.
        /// </summary>
        public void SetPagesColumnCount(int cols)
        {
            foreach (ToolStripMenuItem menuItempage in menuItemPages)
                menuItempage.Checked = false;
            this.menuItemPages[cols - 1].Checked = true;
            if (PageColumnCountChanged != null)
            {
                PageColumnCountChanged(cols);
            }
            this.printPreviewControl.Columns = cols;
            this.printPreviewControl.Invalidate();
        }

        private void menuItemPages1_Click(object sender, System.EventArgs e)
        {
            SetPagesColumnCount(1);
        }

        private void menuItemPages2_Click(object sender, System.EventArgs e)
        {
            SetPagesColumnCount(2);
        }

        private void menuItemPages3_Click(object sender, System.EventArgs e)
        {
            SetPagesColumnCount(3);
        }

        private void menuItemPages4_Click(object sender, System.EventArgs e)
        {
            SetPagesColumnCount(4);
        }

        public void Print()
        {
            // A separate FormatterPRN does the printing. It gets the same page settings, document
            // and scaling factor, so the preview's formatter is only read here.
            FormatterPRN newFormatter = new FormatterPRN();
            newFormatter.PageSettings = this.m_Formatter.PageSettings;
            newFormatter.Print(this.m_Formatter.Document, this.m_Formatter.ScalingFactor);
            this.printPreviewControl.Invalidate();
        }

        public void PageSetup()
        {
            // Nothing is reset or re-rendered when InitPageSettings returns false.
            if (this.m_Formatter.InitPageSettings())
            {
                this.m_Formatter.Reset();
                this.printPreviewControl.InvalidatePreview();
            }
        }

        public void ZoomInView()
        {
            // Each click doubles the zoom, for example 1 to 2 to 4. At 4 the invalidation handler
            // disables zoom in.
            this.printPreviewControl.Zoom *= 2;
            this.printPreviewControl.Invalidate();
        }

        public void ZoomOutView()
        {
            // Each click halves the zoom, for example 0.25 to 0.125. Below 0.2 the invalidation
            // handler disables zoom out.
            this.printPreviewControl.Zoom = this.printPreviewControl.Zoom / 2;
            this.printPreviewControl.Invalidate();
        }
        /// <summary>
        /// Zoom-Out Function
        /// </summary>
        public void ZoomOutContents()
        {
            // The factor is saved, Reset is called, and the factor is restored before it shrinks
            // by 10%. Values within 0.95–1.05 snap to exactly 1.0, for example 1.1 × 0.9 = 0.99
            // becomes 1.0. The current column item is unchecked so the next invalidation
            // re-applies the column count.
            float zoom = Formatter.ScalingFactor;
            this.m_Formatter.Reset();
            this.Formatter.ScalingFactor = zoom;
            this.Formatter.ScalingFactor *= 0.9F;
            if (Formatter.ScalingFactor > 0.95 && Formatter.ScalingFactor < 1.05)
                Formatter.ScalingFactor = 1.0F;
            this.menuItemPages[printPreviewControl.Columns - 1].Checked = false;
            this.printPreviewControl.InvalidatePreview();
        }

        /// <summary>
        /// Zoom-In function
        /// </summary>
        public void ZoomInContents()
        {
            // Dividing by 0.9 raises the factor by about 11%, for example 0.81 becomes 0.9.
            // Results such as 0.88 / 0.9 ≈ 0.978 snap to 1.0. This mirrors ZoomOutContents, and
            // the same Reset order and column uncheck apply.
            float zoom = Formatter.ScalingFactor;
            this.m_Formatter.Reset();
            this.Formatter.ScalingFactor = zoom;
            this.Formatter.ScalingFactor /= 0.9F;
            if (Formatter.ScalingFactor > 0.95 && Formatter.ScalingFactor < 1.05)
                Formatter.ScalingFactor = 1.0F;
            this.menuItemPages[printPreviewControl.Columns - 1].Checked = false;
            this.printPreviewControl.InvalidatePreview();
        }

        public void ZoomContents(int percentage)
        {
            // There is no clamping and no snapping here. For example, 75 gives a factor of 0.75
            // through float division.
            this.m_Formatter.Reset();
            Formatter.ScalingFactor = percentage / 100F;
            this.printPreviewControl.InvalidatePreview();
        }

        /// <summary>
        /// Zoom Function to fit Contents to one Page
        /// </summary>
        public void ZoomContentsPage()
        {
            // The column item is cleared first so that the next invalidation puts the column check
            // mark back after the fit.
            this.menuItemPages[printPreviewControl.Columns - 1].Checked = false;
            this.ScaleToFitContents();
        }

        /// <summary>
        /// Only the four zoom buttons are switched. The print, page setup, pages and fit buttons
        /// keep their resource-defined state.
        /// </summary>
        private void FormatterPRNPreviewControl_FunctionsEnabled(bool ZoomInView, bool ZoomOutView, bool ZoomInContents, bool ZoomOutContents)
        {
            this.toolBarButtonZoomIn.Enabled = ZoomInView;
            this.toolBarButtonZoomOut.Enabled = ZoomOutView;
            this.toolBarButtonZoomOutContents.Enabled = ZoomOutContents;
            this.toolBarButtonZoomInContents.Enabled = ZoomInContents;
        }

        /// <summary>
        /// With null, the control builds its own ToolStrip and adds it to itself. Otherwise the
        /// caller's strip is used as given. In both cases the shared buttons are added to it and
        /// its click routing is wired.
        /// </summary>
        public void InitializeToolBar(ToolStrip mainToolstrip)
        {
            if (mainToolstrip == null)
            {
                this.mainToolstrip = new ToolStrip();
                Controls.Add(this.mainToolstrip);
            }
            else
            {
                this.mainToolstrip = mainToolstrip;
            }

            System.Resources.ResourceManager resources2 = new System.Resources.ResourceManager(typeof(FormatterPRNPreviewControl));
            this.mainToolstrip.AccessibleDescription = resources2.GetString("toolBar.AccessibleDescription");
            this.mainToolstrip.AccessibleName = resources2.GetString("toolBar.AccessibleName");
            this.mainToolstrip.Anchor = ((System.Windows.Forms.AnchorStyles)(resources2.GetObject("toolBar.Anchor")));
            this.mainToolstrip.AutoSize = ((bool)(resources2.GetObject("toolBar.AutoSize")));
            this.mainToolstrip.BackgroundImage = ((System.Drawing.Image)(resources2.GetObject("toolBar.BackgroundImage")));
            this.mainToolstrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[]{
                this.toolBarButtonPrint,
                this.toolBarButtonPageSetup,
                this.Separator1,
                this.toolBarButtonZoomIn,
                this.toolBarButtonZoomOut,
                this.toolBarButtonPages,
                this.Separator3,
                this.toolBarButtonZoomFitContents,
                this.toolBarButtonZoomInContents,
                this.toolBarButtonZoomOutContents});

            this.mainToolstrip.Dock = ((System.Windows.Forms.DockStyle)(resources2.GetObject("toolBar.Dock")));
            this.mainToolstrip.Enabled = ((bool)(resources2.GetObject("toolBar.Enabled")));
            this.mainToolstrip.Font = ((System.Drawing.Font)(resources2.GetObject("toolBar.Font")));
            // Assigning this list makes the buttons' ImageIndex values resolve against the 14
            // images loaded in the constructor.
            this.mainToolstrip.ImageList = this.imageList16_16;
            this.mainToolstrip.ImeMode = ((System.Windows.Forms.ImeMode)(resources2.GetObject("toolBar.ImeMode")));
            this.mainToolstrip.Location = ((System.Drawing.Point)(resources2.GetObject("toolBar.Location")));
            this.mainToolstrip.Name = "toolBar";
            this.mainToolstrip.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources2.GetObject("toolBar.RightToLeft")));
            this.mainToolstrip.ShowItemToolTips = ((bool)(resources2.GetObject("toolBar.ShowToolTips")));
            this.mainToolstrip.Size = ((System.Drawing.Size)(resources2.GetObject("toolBar.Size")));
            this.mainToolstrip.TabIndex = ((int)(resources2.GetObject("toolBar.TabIndex")));
            this.mainToolstrip.Visible = ((bool)(resources2.GetObject("toolBar.Visible")));
            this.mainToolstrip.GripStyle = ((System.Windows.Forms.ToolStripGripStyle)(resources2.GetObject("toolBar.GripStyle")));
            // Button clicks reach the zoom, print and page setup methods only through this
            // subscription.
            this.mainToolstrip.ItemClicked += new ToolStripItemClickedEventHandler(mainToolstrip_ItemClicked);
        }

        private void mainToolstrip_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // The two drop-down buttons are not handled here, because their menu items carry their
            // own Click handlers set in the constructor.
            if (e.ClickedItem == this.toolBarButtonZoomIn)
            {
                ZoomInView();
            }
            if (e.ClickedItem == this.toolBarButtonZoomOut)
            {
                ZoomOutView();
            }
            if (e.ClickedItem == this.toolBarButtonPrint)
            {
                Print();
            }
            if (e.ClickedItem == this.toolBarButtonPageSetup)
            {
                PageSetup();
            }
            if (e.ClickedItem == this.toolBarButtonZoomInContents)
            {
                ZoomInContents();
            }
            if (e.ClickedItem == this.toolBarButtonZoomOutContents)
            {
                ZoomOutContents();
            }
        }
	}
}
