/*
 * Hosts an ActiveX web browser control in a form and lets the user save the shown document through
 * any formatter that can write files. The constructor keeps the document data and the HTML
 * formatter, builds the controls, then names the window after the document title. Saving builds a
 * file-type filter from the formatters the factory offers that write files. It then maps the typed
 * file name, or the chosen filter entry, back to one of those formatters.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.ComponentModel;
using System.Text;
using System.Xml.Serialization;
using Siemens.Energy.UI.Controls;
using Siemens.Energy.UI.Forms;

namespace Siemens.Energy.Printing {
  /// <summary>
  /// Zusammenfassung für FormatterHTMPreviewDialog.
  /// </summary>
  internal class FormatterHTMPreviewDialog : Siemens.Energy.UI.Forms.EAFormApp {

    public FormatterHTMPreviewDialog(FormatterHTM formatter, Document documentData) {
      m_documentData = documentData;
      m_formatter = formatter;
      InitializeComponent();
      // Fields are assigned before InitializeComponent, but documentData is read only after it, so
      // the resource-supplied caption is already in Text when the title is prefixed.
      ApplicationName = documentData.ProductName;
      this.ViewAdd(viewPanel, "View Panel", 0, null, 0);
      this.SetSideBarVisible(Siemens.Energy.UI.Forms.Side.Left, false);
      this.SetSideBarVisible(Siemens.Energy.UI.Forms.Side.Right, false);
      ShowStatusBar = false;
      // For example, title "Report" and caption "Preview" give "Report - Preview".
      Text = documentData.Title + " - " + Text;
      MinimizeBox = false;
      MaximizeBox = false;
    }
    /// <summary>
    /// Die verwendeten Ressourcen bereinigen.
    /// </summary>
    protected override void Dispose( bool disposing ) {
      if( disposing ) {
        if (components != null) {
          components.Dispose();
        }
      }
      base.Dispose( disposing );
    }

    #region Vom Windows Form-Designer generierter Code

    /// <summary>
    /// Erforderliche Methode für die Designerunterstützung. 
    /// Der Inhalt der Methode darf nicht mit dem Code-Editor angepasst werden.
    /// </summary>
    private void InitializeComponent() {
      System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FormatterHTMPreviewDialog));
      this.WebBrowser = new AxSHDocVw.AxWebBrowser();
      this.menuItemSaveAs = new System.Windows.Forms.ToolStripMenuItem();
      this.menuItemExit = new System.Windows.Forms.ToolStripMenuItem();
      this.viewPanel = new EAPanel();
      ((System.ComponentModel.ISupportInitialize)(this.WebBrowser)).BeginInit();
      this.SuspendLayout();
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
      ToolStripItem[] toolStripItems = new ToolStripItem[] {
        this.menuItemSaveAs,
        this.menuItemExit};
      this.MainMenu.Items.AddRange(toolStripItems);
      this.MainMenu.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("mainMenu.RightToLeft")));
      // 
      // menu item: save as
      // 
      this.menuItemSaveAs.Enabled = ((bool)(resources.GetObject("menuItemSaveAs.Enabled")));
      this.menuItemSaveAs.ShortcutKeys = ((System.Windows.Forms.Keys)(resources.GetObject("menuItemSaveAs.Shortcut")));
      this.menuItemSaveAs.ShowShortcutKeys = ((bool)(resources.GetObject("menuItemSaveAs.ShowShortcut")));
      this.menuItemSaveAs.Text = resources.GetString("menuItemSaveAs.Text");
      this.menuItemSaveAs.Visible = ((bool)(resources.GetObject("menuItemSaveAs.Visible")));
      this.menuItemSaveAs.Click += new System.EventHandler(this.menuItemSaveAs_Click);
      // 
      // menu item: exit
      // 
      this.menuItemExit.Enabled = ((bool)(resources.GetObject("menuItemExit.Enabled")));
      this.menuItemExit.ShortcutKeys = ((System.Windows.Forms.Keys)(resources.GetObject("menuItemExit.Shortcut")));
      this.menuItemExit.ShowShortcutKeys = ((bool)(resources.GetObject("menuItemExit.ShowShortcut")));
      this.menuItemExit.Text = resources.GetString("menuItemExit.Text");
      this.menuItemExit.Visible = ((bool)(resources.GetObject("menuItemExit.Visible")));
      this.menuItemExit.Click += new System.EventHandler(this.menuItemExit_Click);
      // 
      // viewPanel
      // 
      this.viewPanel.BorderStyle = System.Windows.Forms.BorderStyle.None;
      this.viewPanel.Dock = System.Windows.Forms.DockStyle.Fill;
      // 
      // FormatterHTMPreviewDialog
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
      this.Name = "FormatterHTMPreviewDialog";
      this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
      this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
      this.Text = resources.GetString("$this.Text");
      ((System.ComponentModel.ISupportInitialize)(this.WebBrowser)).EndInit();
      this.ResumeLayout(false);
    }
    #endregion

    #region event handler
    /// <summary>
    /// Saves the document to a file.
    /// </summary>
    /// <param name="sender">Object sending the event.</param>
    /// <param name="e">Arguments of event.</param>
    private void menuItemSaveAs_Click(object sender, System.EventArgs e) {
      SaveFileDialog fileDialog = new SaveFileDialog();
      fileDialog.RestoreDirectory = true;
      FormatterFactory factory = new FormatterFactory();
      fileDialog.FilterIndex = 1;
      ArrayList fileFormatter = new ArrayList();
      System.Text.StringBuilder fileTypes = new System.Text.StringBuilder();
      // fileFormatter is filled in the same order as the filter entries, so the 1-based
      // FilterIndex maps to fileFormatter[FilterIndex - 1].
      foreach(IFormatter formatter in factory.Formatters.Values) {
        if(formatter is IFormatterToFile) {
          IFormatterToFile fileFormatterItem = (IFormatterToFile)formatter;
          string fileExtension = fileFormatterItem.FileExtension;
          // For the entry with this dialog's extension, m_formatter itself is stored instead of
          // the factory's instance, and that entry becomes the preselected filter.
          if(fileExtension == m_formatter.FileExtension) {
            fileFormatter.Add(m_formatter);
            fileDialog.FilterIndex = fileFormatter.Count;
          }
          else {
            fileFormatter.Add(fileFormatterItem);
          }
          if(fileTypes.Length > 0) {
            fileTypes.Append("|");
          }
          // The culture is set before Text is read for the filter label.
          fileFormatterItem.CurrentUICultureName = m_formatter.CurrentUICultureName;
          fileTypes.Append(fileFormatterItem.Text);
          // Each entry reads "Text|*ext"; with an extension of ".htm" this gives "Text|*.htm".
          fileTypes.Append("|*");
          fileTypes.Append(fileExtension);
        }
      }
      fileDialog.Filter = fileTypes.ToString();
      fileDialog.FileName = m_documentData.Title;
      // The dialog is shown again only if neither search below finds a formatter; each save
      // returns at once.
      while(fileDialog.ShowDialog(this) == DialogResult.OK){
        foreach(IFormatterToFile fileFormatterItem in fileFormatter) {
          // A name that already ends with a known extension picks that formatter, whatever filter
          // is selected.
          if(fileDialog.FileName.EndsWith(fileFormatterItem.FileExtension)) {
            fileFormatterItem.PrintToFile(fileDialog.FileName, m_documentData);
            return;
          }
        }
        // Otherwise the formatter for the selected filter's extension writes the file, with that
        // extension appended to the name.
        foreach(IFormatterToFile fileFormatterItem in fileFormatter) {
          if(fileFormatterItem.FileExtension == ((IFormatterToFile)fileFormatter[fileDialog.FilterIndex - 1]).FileExtension) {
            fileFormatterItem.PrintToFile(fileDialog.FileName + fileFormatterItem.FileExtension, m_documentData);
            return;
          }
        }
      }
    }
    private void menuItemExit_Click(object sender, System.EventArgs e) {
      Close();
    }
    #endregion

    private Document m_documentData;
    private FormatterHTM m_formatter;
    public AxSHDocVw.AxWebBrowser WebBrowser;
    private System.Windows.Forms.ToolStripMenuItem menuItemSaveAs;
    private System.Windows.Forms.ToolStripMenuItem menuItemExit;
    private Siemens.Energy.UI.Controls.EAPanel viewPanel;
    private System.ComponentModel.Container components = null;
  }
}
