/*
 * Shows a generated PDF preview in a hosted browser control, with a menu to save the document or
 * close the form. The constructor keeps the formatter that produced the preview and the document
 * data. Save As builds its file-type filter from the factory's file formatters and writes the
 * document through whichever formatter matches the chosen name or filter. Closing first sends the
 * browser to a blank page and pumps pending messages before the normal close logic runs.
 */
namespace Siemens.Energy.Printing
{
	using System;
	using System.Text;
	using System.Drawing;
	using System.Drawing.Printing;
	using System.Windows.Forms;
	using System.Collections;
	using System.ComponentModel;
	/// <summary>
	/// Summary description for FormatterPDFPreviewDialog.
	/// </summary>
	internal class FormatterPDFPreviewDialog : System.Windows.Forms.Form
	{
        /// <summary>
        /// Save As writes this document, and its Title is the file name first offered in the
        /// dialog.
        /// </summary>
        private Document m_documentData;
        /// <summary>
        /// In Save As this instance takes the place of the factory's formatter with the same
        /// extension, so that file type is written by the formatter that made the preview, and its
        /// culture name is copied to every other file formatter.
        /// </summary>
        private FormatterPDF m_formatter;

		public AxSHDocVw.AxWebBrowser WebBrowser;
        private MainMenu mainMenu;
        private MenuItem menuItemSaveAs;
        private MenuItem menuItemExit;
        private System.ComponentModel.Container components = null;

		public FormatterPDFPreviewDialog(FormatterPDF formatter, Document documentData)
		{
            m_documentData = documentData;
            m_formatter = formatter;

            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            // This form should not be able to maximize or minimize.
            MinimizeBox = false;
            MaximizeBox = false;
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
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FormatterPDFPreviewDialog));
            this.mainMenu = new System.Windows.Forms.MainMenu();
            this.menuItemSaveAs = new System.Windows.Forms.MenuItem();
            this.menuItemExit = new System.Windows.Forms.MenuItem();
            this.WebBrowser = new AxSHDocVw.AxWebBrowser();
            ((System.ComponentModel.ISupportInitialize)(this.WebBrowser)).BeginInit();
            this.SuspendLayout();
            //
            // mainMenu
            //
            this.mainMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                      this.menuItemSaveAs,
                                                                                      this.menuItemExit});
            this.mainMenu.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("mainMenu.RightToLeft")));
            //
            // menuItemSaveAs
            //
            this.menuItemSaveAs.Enabled = ((bool)(resources.GetObject("menuItemSaveAs.Enabled")));
            this.menuItemSaveAs.Index = 0;
            this.menuItemSaveAs.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItemSaveAs.Shortcut")));
            this.menuItemSaveAs.ShowShortcut = ((bool)(resources.GetObject("menuItemSaveAs.ShowShortcut")));
            this.menuItemSaveAs.Text = resources.GetString("menuItemSaveAs.Text");
            this.menuItemSaveAs.Visible = ((bool)(resources.GetObject("menuItemSaveAs.Visible")));
            this.menuItemSaveAs.Click += new System.EventHandler(this.menuItemSaveAs_Click);
            //
            // menuItemExit
            //
            this.menuItemExit.Enabled = ((bool)(resources.GetObject("menuItemExit.Enabled")));
            this.menuItemExit.Index = 1;
            this.menuItemExit.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItemExit.Shortcut")));
            this.menuItemExit.ShowShortcut = ((bool)(resources.GetObject("menuItemExit.ShowShortcut")));
            this.menuItemExit.Text = resources.GetString("menuItemExit.Text");
            this.menuItemExit.Visible = ((bool)(resources.GetObject("menuItemExit.Visible")));
            this.menuItemExit.Click += new System.EventHandler(this.menuItemExit_Click);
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
            // FormatterPDFPreviewDialog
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
            this.Menu = this.mainMenu;
            this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
            this.Name = "FormatterPDFPreviewDialog";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
            this.Text = resources.GetString("$this.Text");
            this.Load += new System.EventHandler(this.FormatterPDFPreviewDialog_Load);
            ((System.ComponentModel.ISupportInitialize)(this.WebBrowser)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion

		private void menuItemSaveAs_Click(object sender, System.EventArgs e)
		{
			System.Windows.Forms.SaveFileDialog saveFile = new System.Windows.Forms.SaveFileDialog();
			saveFile.RestoreDirectory = true;

            FormatterFactory formatterFactory = new FormatterFactory();

			//default = 1
			saveFile.FilterIndex = 1;

			ArrayList fileFormatters = new ArrayList();

			StringBuilder filter = new StringBuilder();
            foreach (IFormatter formatter in formatterFactory.Formatters.Values)
			{
				IFormatterToFile formatterToFile = formatter as IFormatterToFile;

				if (formatterToFile != null)
				{
					string fileExtension = formatterToFile.FileExtension;

					// When an entry has the preview formatter's extension, the preview formatter
					// is listed instead and its filter is preselected. FilterIndex is 1-based, so
					// the list count right after adding is its index. For example, with file
					// formatters for .htm then .pdf and a PDF preview, the filter becomes
					// "text1|*.htm|text2|*.pdf" and FilterIndex is 2.
					if (fileExtension == m_formatter.FileExtension)
					{
						fileFormatters.Add(m_formatter);
						saveFile.FilterIndex = fileFormatters.Count;
					}
					else
					{
						fileFormatters.Add(formatterToFile);
					}

					if (filter.Length > 0)
					{
						filter.Append("|");
					}

                    formatterToFile.CurrentUICultureName = m_formatter.CurrentUICultureName;
                    filter.Append(formatterToFile.Text);

					filter.Append("|*");
					filter.Append(fileExtension);
				}
			}

			saveFile.Filter = filter.ToString();

			saveFile.FileName = m_documentData.Title;

			while (saveFile.ShowDialog(this) == DialogResult.OK)
			{
				// A name that already ends in a listed extension picks that formatter, whatever
				// filter is selected.
				foreach (IFormatterToFile curFormatter in fileFormatters)
				{
					if (saveFile.FileName.EndsWith(curFormatter.FileExtension))
					{
						curFormatter.PrintToFile(saveFile.FileName, m_documentData);
						return;
					}
				}

				// Otherwise the selected filter's extension is appended. In the example above,
				// typing report with the second filter selected writes report.pdf.
				foreach (IFormatterToFile curFormatter in fileFormatters)
				{
					if (curFormatter.FileExtension ==
						((IFormatterToFile)fileFormatters[saveFile.FilterIndex - 1]).FileExtension)
					{
						curFormatter.PrintToFile(saveFile.FileName + curFormatter.FileExtension, m_documentData);
						return;
					}
				}
			}
		}

		protected override void OnClosing(CancelEventArgs e)
		{
			object URL = "about:blank";
			object flags = null;
			object targetFrameName = null;
			object postData = null;
			object headers = null;
			// Navigate2 takes its arguments by ref, so each optional argument is passed as a null
			// object variable.
			WebBrowser.Navigate2(ref URL, ref flags, ref targetFrameName, ref postData, ref headers);

			// Lets the browser handle the blank-page navigation before base.OnClosing runs.
			Application.DoEvents();
			base.OnClosing (e);
		}

		private void menuItemExit_Click(object sender, System.EventArgs e)
		{
			// Close goes through OnClosing, so the browser is cleared here too.
			Close();
		}

        private void FormatterPDFPreviewDialog_Load(object sender, System.EventArgs e)
        {
        
        }
    }
}
