/*
 * A modal window that shows a formatter's text for one document in a text box and can save that
 * document in any file format the formatter factory offers. The constructor stores the formatter
 * and the document, registers the view panel with the host form, hides the side bars and status
 * bar, and fills the box from GetAllLines. The same call runs again whenever the text changes.
 * Save As hands the document to the file formatter the user picks.
 */
using System;
using System.Windows.Forms;
using System.Resources;
using Siemens.Energy.UI.Forms;
using System.Text;

namespace Siemens.Energy.Printing
{
    internal class FormatterTXTPreviewDialog : EAFormApp
    {
        private System.Windows.Forms.ToolStripMenuItem menuItemSaveAs;
        private System.Windows.Forms.ToolStripMenuItem menuItemExit;
        private Siemens.Energy.UI.Controls.EAPanel viewPanel;
        public System.Windows.Forms.TextBox textBox;
        private System.ComponentModel.Container components = null;
        public Document m_documentData;
        public FormatterTXT m_formatter;

        public FormatterTXTPreviewDialog(FormatterTXT formatter, Document documentData)
        {
            m_documentData = documentData;
            m_formatter = formatter;
            //
            // Required for Windows Form Designer support
            //
            this.InitializeComponent();
            this.ApplicationName = documentData.ProductName;
            this.ViewAdd(this.viewPanel, "View panel", 0, null, 0);
            this.SetSideBarVisible(Side.Left, false);
            this.SetSideBarVisible(Side.Right, false);
            this.ShowStatusBar = false;
            // The caption is the document title followed by the caption loaded from resources.
            this.Text = documentData.Title + " - " + this.Text;
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            textBox.Lines = m_formatter.GetAllLines(documentData);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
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
        /// This method is required for Windows Form Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FormatterTXTPreviewDialog));
            this.textBox = new System.Windows.Forms.TextBox();
            this.menuItemSaveAs = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemExit = new System.Windows.Forms.ToolStripMenuItem();
            this.viewPanel = new Siemens.Energy.UI.Controls.EAPanel();
            this.SuspendLayout();
            // 
            // viewPanel
            // 
            this.viewPanel.Dock = System.Windows.Forms.DockStyle.Fill;

            // 
            // textBox
            // 
            this.textBox.AccessibleDescription = resources.GetString("textBox.AccessibleDescription");
            this.textBox.AccessibleName = resources.GetString("textBox.AccessibleName");
            this.textBox.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("textBox.Anchor")));
            this.textBox.AutoSize = ((bool)(resources.GetObject("textBox.AutoSize")));
            this.textBox.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("textBox.BackgroundImage")));
            this.textBox.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("textBox.Dock")));
            this.textBox.Enabled = ((bool)(resources.GetObject("textBox.Enabled")));
            this.textBox.Font = ((System.Drawing.Font)(resources.GetObject("textBox.Font")));
            this.textBox.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("textBox.ImeMode")));
            this.textBox.Location = ((System.Drawing.Point)(resources.GetObject("textBox.Location")));
            this.textBox.MaxLength = ((int)(resources.GetObject("textBox.MaxLength")));
            this.textBox.Multiline = ((bool)(resources.GetObject("textBox.Multiline")));
            this.textBox.Name = "textBox";
            this.textBox.PasswordChar = ((char)(resources.GetObject("textBox.PasswordChar")));
            this.textBox.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("textBox.RightToLeft")));
            this.textBox.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("textBox.ScrollBars")));
            this.textBox.Size = ((System.Drawing.Size)(resources.GetObject("textBox.Size")));
            this.textBox.TabIndex = ((int)(resources.GetObject("textBox.TabIndex")));
            this.textBox.Text = resources.GetString("textBox.Text");
            this.textBox.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("textBox.TextAlign")));
            this.textBox.Visible = ((bool)(resources.GetObject("textBox.Visible")));
            this.textBox.WordWrap = ((bool)(resources.GetObject("textBox.WordWrap")));
            this.textBox.TextChanged += new System.EventHandler(this.textBox_TextChanged);
            // 
            // menuItemMain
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
            // FormatterTXTPreviewDialog
            // 
            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
            this.Controls.Add(this.textBox);
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
            this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
            this.Name = "FormatterTXTPreviewDialog";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
            this.Text = resources.GetString("$this.Text");
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Any edit in the box is replaced by freshly built lines while the caret index is kept.
        /// The preview thus acts read-only without the view jumping.
        /// </summary>
        private void textBox_TextChanged(object sender, System.EventArgs e)
        {
            int selectionStart = textBox.SelectionStart;
            textBox.Lines = m_formatter.GetAllLines(m_documentData);
            if (selectionStart >= 0)
                textBox.SelectionStart = selectionStart;
        }

        private void menuItemExit_Click(object sender, System.EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Offers every file-capable formatter from the factory as a filter of the form Text|*ext.
        /// This dialog's own formatter stands in for its extension and is preselected. FilterIndex
        /// is 1-based, so it is set to the list count right after that formatter is added.
        /// </summary>
        private void menuItemSaveAs_Click(object sender, System.EventArgs e)
        {
            SaveFileDialog ctrSaveFileDialog = new SaveFileDialog();
            ctrSaveFileDialog.RestoreDirectory = true;

            FormatterFactory factory = new FormatterFactory();
            ctrSaveFileDialog.FilterIndex = 1;

            System.Collections.ArrayList formatters = new System.Collections.ArrayList();
            StringBuilder sbFilter = new StringBuilder();

            foreach (IFormatter formatter in factory.Formatters.Values)
            {
                IFormatterToFile saveFormatter = formatter as IFormatterToFile;
                if (saveFormatter != null)
                {
                    string ext = saveFormatter.FileExtension;
                    if (ext == m_formatter.FileExtension)
                    {
                        formatters.Add(m_formatter);
                        ctrSaveFileDialog.FilterIndex = formatters.Count;
                    }
                    else
                    {
                        formatters.Add(saveFormatter);
                    }

                    if (sbFilter.Length > 0)
                        sbFilter.Append("|");
                    // Each formatter gets this formatter's UI culture before its Text is read, so
                    // all filter labels share one language.
                    saveFormatter.CurrentUICultureName = m_formatter.CurrentUICultureName;
                    sbFilter.Append(saveFormatter.Text);
                    sbFilter.Append("|*");
                    sbFilter.Append(ext);
                }
            }

            ctrSaveFileDialog.Filter = sbFilter.ToString();
            ctrSaveFileDialog.FileName = m_documentData.Title;

            while (ctrSaveFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                // A typed name ending in a listed extension picks that formatter; for example,
                // report.txt goes to the formatter whose extension is .txt.
                foreach (object item in formatters)
                {
                    IFormatterToFile saveFormatter = (IFormatterToFile)item;
                    if (ctrSaveFileDialog.FileName.EndsWith(saveFormatter.FileExtension))
                    {
                        saveFormatter.PrintToFile(ctrSaveFileDialog.FileName, m_documentData);
                        return;
                    }
                }
                // Otherwise the first formatter with the selected filter's extension is used, and
                // that extension is appended; for example, report with the .txt filter is saved as
                // report.txt.
                foreach (object item in formatters)
                {
                    IFormatterToFile saveFormatter = (IFormatterToFile)item;
                    if (saveFormatter.FileExtension == ((IFormatterToFile)formatters[ctrSaveFileDialog.FilterIndex - 1]).FileExtension)
                    {
                        saveFormatter.PrintToFile(ctrSaveFileDialog.FileName + saveFormatter.FileExtension, m_documentData);
                        return;
                    }
                }
            }
        }
    }
}
