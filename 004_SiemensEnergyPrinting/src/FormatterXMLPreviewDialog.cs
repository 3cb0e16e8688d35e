/*
 * Preview window for a document shown through the given formatter, built on the application form
 * base with a web browser control and a menu offering Save As and Exit. The constructor stores the
 * formatter and document before the designer setup runs. It then registers the view panel, hides
 * both side bars and the status bar, and prefixes the window caption. Save As offers every
 * file-capable formatter from the factory and writes the document through the one matching the
 * chosen name or filter.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Text;
using Siemens.Energy.UI.Forms;
using Siemens.Energy.UI.Controls;

namespace Siemens.Energy.Printing
{
	/// <summary>
	/// Summary description for FormatterXMLPreviewDialog.
	/// </summary>
	internal class FormatterXMLPreviewDialog : EAFormApp
	{
		private Document m_documentData;
		private FormatterXML m_formatter;
		public AxSHDocVw.AxWebBrowser WebBrowser;
		private ToolStripMenuItem menuItemSaveAs;
		private ToolStripMenuItem menuItemExit;
		private Siemens.Energy.UI.Controls.EAPanel viewPanel;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public FormatterXMLPreviewDialog(FormatterXML formatter, Document documentData)
		{
			//
			// Required for Windows Form Designer support
			//
            m_documentData = documentData;
            m_formatter = formatter;
			InitializeComponent();

            this.ApplicationName = documentData.ProductName;
            ViewAdd(viewPanel, "View panel", 0, null, 0);

            SetSideBarVisible(Siemens.Energy.UI.Forms.Side.Left, false);
            SetSideBarVisible(Siemens.Energy.UI.Forms.Side.Right, false);

            this.ShowStatusBar = false;

            // Runs after InitializeComponent has loaded Text from resources, so the caption
            // becomes "document title - resource caption".
            this.Text = documentData.Title + " - " + this.Text;

            this.MinimizeBox = false;
            this.MaximizeBox = false;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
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
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FormatterXMLPreviewDialog));
            this.WebBrowser = new AxSHDocVw.AxWebBrowser();
            this.menuItemSaveAs = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemExit = new System.Windows.Forms.ToolStripMenuItem();
            this.viewPanel = new Siemens.Energy.UI.Controls.EAPanel();
            ((System.ComponentModel.ISupportInitialize)(this.WebBrowser)).BeginInit();
            this.SuspendLayout();
            // 
            // viewPanel
            // 
            this.viewPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            // 
            // WebBrowser
            // 
            this.WebBrowser.AccessibleDescription = resources.GetString("WebBrowser.AccessibleDescription");
            this.WebBrowser.AccessibleName = resources.GetString("WebBrowser.AccessibleName");
            this.WebBrowser.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("WebBrowser.Anchor")));
            this.WebBrowser.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("WebBrowser.BackgroundImage")));
            this.WebBrowser.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("WebBrowser.Dock")));
            this.WebBrowser.Enabled = ((bool)(resources.GetObject("WebBrowser.Enabled")));
            this.WebBrowser.Font = ((System.Drawing.Font)(resources.GetObject("WebBrowser.Font")));
            this.WebBrowser.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("WebBrowser.ImeMode")));
            this.WebBrowser.Location = ((System.Drawing.Point)(resources.GetObject("WebBrowser.Location")));
            this.WebBrowser.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("WebBrowser.OcxState")));
            this.WebBrowser.RightToLeft = ((bool)(resources.GetObject("WebBrowser.RightToLeft")));
            this.WebBrowser.Size = ((System.Drawing.Size)(resources.GetObject("WebBrowser.Size")));
            this.WebBrowser.TabIndex = ((int)(resources.GetObject("WebBrowser.TabIndex")));
            this.WebBrowser.Text = resources.GetString("WebBrowser.Text");
            this.WebBrowser.Visible = ((bool)(resources.GetObject("WebBrowser.Visible")));
            // 
            // mainMenu
            // 
            this.MainMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemSaveAs,
            this.menuItemExit});
            this.MainMenu.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("mainMenu.RightToLeft")));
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
            // menuItemExit
            // 
            this.menuItemExit.Enabled = ((bool)(resources.GetObject("menuItemExit.Enabled")));
            this.menuItemExit.ShortcutKeys = ((System.Windows.Forms.Keys)(resources.GetObject("menuItemExit.Shortcut")));
            this.menuItemExit.ShowShortcutKeys = ((bool)(resources.GetObject("menuItemExit.ShowShortcut")));
            this.menuItemExit.Text = resources.GetString("menuItemExit.Text");
            this.menuItemExit.Visible = ((bool)(resources.GetObject("menuItemExit.Visible")));
            this.menuItemExit.Click += new System.EventHandler(this.menuItemExit_Click);
            // 
            // FormatterXMLPreviewDialog
            // 
            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
            this.Controls.Add(this.WebBrowser);
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
            this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
            this.Name = "FormatterXMLPreviewDialog";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
            this.Text = resources.GetString("$this.Text");
            ((System.ComponentModel.ISupportInitialize)(this.WebBrowser)).EndInit();
            this.ResumeLayout(false);

        }
		#endregion

		private void menuItemExit_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		private void menuItemSaveAs_Click(object sender, System.EventArgs e)
		{
			SaveFileDialog dlg = new SaveFileDialog();
			dlg.RestoreDirectory = true;
			FormatterFactory factory = new FormatterFactory();
			dlg.FilterIndex = 1;
            ArrayList outputs = new ArrayList();
            StringBuilder sb = new StringBuilder();
            // Builds a filter of "Text|*ext" pairs joined by "|", one pair per formatter that
            // implements IFormatterToFile. For two formatters this gives
            // "Text1|*ext1|Text2|*ext2". Formatters without file output are left out of both the
            // filter and outputs.
            foreach (IFormatter target in factory.Formatters.Values)
            {
                IFormatterToFile culFormatter = target as IFormatterToFile; 
                if (culFormatter != null)
                {
                    string fileExt = culFormatter.FileExtension;
                    // The entry whose extension equals this dialog's formatter is replaced by that
                    // formatter itself and preselected. FilterIndex is 1-based, so right after the
                    // Add it equals outputs.Count.
                    if (fileExt == m_formatter.FileExtension)
                    {
                        outputs.Add(m_formatter);
                        dlg.FilterIndex = outputs.Count;
                    }
                    else
                        outputs.Add(culFormatter);
                    if (sb.Length > 0) sb.Append("|");
                    culFormatter.CurrentUICultureName = m_formatter.CurrentUICultureName;
                    sb.Append(culFormatter.Text);
                    sb.Append("|*");
                    sb.Append(fileExt);
                }
            }
			dlg.Filter = sb.ToString();
			dlg.FileName = m_documentData.Title;
            // The first search picks the formatter whose extension ends the typed name. Failing
            // that, the second search appends the extension of the chosen filter entry, which
            // matches at least that entry itself. The dialog reappears only if neither search
            // returns.
            while (dlg.ShowDialog(this) == DialogResult.OK)
            {
                foreach(object o in outputs)
                {
                    IFormatterToFile f = o as IFormatterToFile;
                    if (dlg.FileName.EndsWith(f.FileExtension))
                    {
                        f.PrintToFile(dlg.FileName, m_documentData);
                        return;
                    }
                }
                foreach (object o in outputs)
                {
                    IFormatterToFile f = o as IFormatterToFile;
                    // FilterIndex is 1-based, so outputs[FilterIndex - 1] is the formatter behind
                    // the selected filter.
                    if (f.FileExtension == ((IFormatterToFile)outputs[dlg.FilterIndex - 1]).FileExtension)
                    {
                        f.PrintToFile(dlg.FileName + f.FileExtension, m_documentData);
                        return;
                    }
                }
            }
        }
	}
}
